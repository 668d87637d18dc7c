/*
 * Holds, as plain settable properties, what one download is described by: a server URL, a local
 * file path, an untyped TabPage object, a cookie container and a SingleToken. Nothing is checked
 * or defaulted.
 */
using System;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    public class DownParam
    {
        #region 变量
        private String _Url;    //服务端的下载地址
        private String _Path;   //客户端文件本地存放路径
        private object _TabPage;
        private System.Net.CookieContainer _cookie;
        private SingleToken _Token;
        #endregion

        #region 属性
        public string Url { get => _Url; set => _Url = value; }
        public string Path { get => _Path; set => _Path = value; }
        public object TabPage { get => _TabPage; set => _TabPage = value; }
        public System.Net.CookieContainer cookie { get => _cookie; set => _cookie = value; }
        public SingleToken token { get => _Token; set => _Token = value; }
        #endregion

        #region 构造方法
        /// <summary>
        /// Leaves every property null until a caller assigns it.
        /// </summary>
        public DownParam()
        {
        }
        #endregion
    }
}
