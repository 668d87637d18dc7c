/*
 * Carries four strings as get/set properties: a name, a code, a system tag and a secret key.
 * Nothing checks or derives them. A new instance holds null in each until it is set, and DownParam
 * exposes one instance through its token property.
 */
namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    public class SingleToken
    {
        #region 变量
        private string _TokenCodeName;
        private string _TokenCode;
        private string _SysTag;
        /// <summary>
        /// Stored as plain text in memory, with the same unchecked setter as the other three
        /// fields.
        /// </summary>
        private string _SecretKey;
        #endregion

        #region 属性

        /// <summary>
        /// 系统名
        /// </summary>
        public string TokenCodeName { get => _TokenCodeName; set => _TokenCodeName = value; }
        /// <summary>
        /// 验证码
        /// </summary>
        public string TokenCode { get => _TokenCode; set => _TokenCode = value; }
        /// <summary>
        /// 系统标记
        /// </summary>
        public string SysTag { get => _SysTag; set => _SysTag = value; }
        /// <summary>
        /// 验证码密钥
        /// </summary>
        public string SecretKey { get => _SecretKey; set => _SecretKey = value; }
        #endregion

        #region 构造方法
        public SingleToken()
        {
        }
        #endregion
    }
}
