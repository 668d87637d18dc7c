/*
 * Wraps network helpers built on HttpWebRequest: a wininet connectivity check, an ICMP ping, a
 * string-body request that returns the response text, a multipart form upload that reports
 * progress, and a file download that can run on its own thread. All three HTTP paths attach a
 * SingleToken the same way: its code is sent under its own header name, and the SysTag and
 * SecretKey headers are added only when they are non-empty. PostData also reads the token code and
 * SysTag back from the response headers into the caller's token object. PostForm and Download
 * raise instance events, so handlers must be attached to the same NetUtil instance before calling
 * them.
 */
using System;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    /// <summary>
    /// 网络连接工具
    /// </summary>
    public class NetUtil
    {
        /// <summary>
        /// Native import from wininet.dll, so this check works only where that Windows library is
        /// present.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(int Description, int ReservedValue);

        /// <summary>
        /// 判断是否能够连通互联网
        /// </summary>
        /// <returns>
        /// true 连通 false 不通
        /// </returns>
        public static bool IsConnectInternet()
        {
            // Both arguments are passed as zero, and the native boolean is returned unchanged. The
            // check does not test whether any particular host can be reached.
            return InternetGetConnectedState(0, 0);
        }

        /// <summary>
        /// 测试对方是否在线（同域名或IP地址）
        /// </summary>
        /// <param name="strIpOrDName">ip地址或域名</param>
        /// <returns>true 对方在线 false 对方不在线</returns>
        public static bool PingIpOrDomainName(string strIpOrDName)
        {
            // Any exception from Ping, for example a host name that cannot be resolved, is caught
            // and turned into false. Callers therefore cannot tell an offline host from bad input.
            try
            {
                Ping Sender = new Ping();   //创建Ping对象Sender
                PingOptions Options = new PingOptions();
                Options.DontFragment = true;    //将数据包的“不分段”标志设置为指定值。这意味着数据包在途中不能分段
                // The payload is this fixed text, which is 10 bytes in UTF-8, sent together with
                // the don't-fragment flag.
                string i = "Test Data!";
                byte[] DataArray = Encoding.UTF8.GetBytes(i);   //将字符串转换为字节数组
                // A host that replies after more than 120 ms is reported as offline.
                int Timeout = 120;  //超时时间，单位为毫秒
                PingReply Reply = Sender.Send(strIpOrDName, Timeout, DataArray, Options);   //向指定IP或主机名的计算机发送ICMP回显消息，返回结果信息
                // The enum name is compared as text. Every status other than Success, such as
                // TimedOut, gives false.
                if (Reply.Status.ToString() == "Success")   //可以Ping通
                {
                    return true;
                }
                else   //无法Ping通
                {
                    return false;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 提交请求数据，返回返回页字符串
        /// </summary>
        /// <param name="postURL">请求地址</param>
        /// <param name="postData">提交的数据</param>
        /// <param name="pageEncoding">页字符返回的字符编码</param>
        /// <param name="cookie">Cookie引用参数</param>
        /// <param name="contentType">contentType</param>
        /// <param name="postMethod">POST/GET</param>
        /// <param name="timeOut">请求超时时间，单位为毫秒，设置为0时，使用系统默认值(一般为100秒)</param>
        public static string PostData(string postURL, string postData, Encoding pageEncoding, ref CookieContainer cookie,
                                        string contentType = "application/x-www-form-urlencoded", string postMethod = "POST", int timeOut = 0, SingleToken token = null)
        {
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            byte[] byteRequest = null; //要发送的post数据的byte数组格式。               

            try
            {
                // The same pageEncoding encodes the body and later decodes the response. A null
                // postData throws here and the exception reaches the caller.
                byteRequest = pageEncoding.GetBytes(postData);  //将发送请求的字符串转换为byte

                //创建HttpWebRequest对象
                httpWebRequest = WebRequest.Create(postURL) as HttpWebRequest;
                // postMethod is used as given. ContentLength is set whatever the method, but a
                // body is written only when postMethod is exactly "POST"; the comparison is
                // case-sensitive.
                httpWebRequest.Method = postMethod; //数据提交方式为Post
                httpWebRequest.KeepAlive = true;

                //如果请求超时时间大于零，设置此次请求超时时间
                if (timeOut > 0)
                {
                    // A timeOut of zero or less leaves HttpWebRequest's default timeout in place.
                    httpWebRequest.Timeout = timeOut;
                }

                httpWebRequest.ContentType = contentType;  //内容类型

                //创建 cookie 容器
                httpWebRequest.CookieContainer = cookie;

                // Length counts encoded bytes, not characters. For example, "a=中" is 5 bytes in
                // UTF-8.
                httpWebRequest.ContentLength = byteRequest.Length;  //设置请求长度

                // Token headers are sent only when TokenCode is non-empty. A SysTag or SecretKey
                // without a code is not sent.
                if (token != null && string.IsNullOrEmpty(token.TokenCode) == false)
                {
                    httpWebRequest.Headers.Add(token.TokenCodeName, token.TokenCode);
                    if (string.IsNullOrEmpty(token.SysTag) == false)
                    {
                        httpWebRequest.Headers.Add("SysTag", token.SysTag);
                    }
                    if (string.IsNullOrEmpty(token.SecretKey) == false)
                    {
                        httpWebRequest.Headers.Add("SecretKey", token.SecretKey);
                    }
                }

                if ("POST".Equals(postMethod))
                {
                    //写入请求数据流
                    Stream requestStream = httpWebRequest.GetRequestStream();
                    requestStream.Write(byteRequest, 0, byteRequest.Length);
                    requestStream.Close();
                }

                // A non-success HTTP status makes GetResponse throw a WebException, which the
                // catch below passes on to the caller.
                httpWebResponse = httpWebRequest.GetResponse() as HttpWebResponse;
                // The ref parameter gets back the container used by the request, which holds any
                // cookies the server set. If null was passed in, null comes back.
                cookie = httpWebRequest.CookieContainer;
                Stream responseStream = httpWebResponse.GetResponseStream();  //读取返回流
                // The token's code and SysTag are overwritten from the response headers. If the
                // server omits them they become null, so the next call with this token sends no
                // token headers.
                if (token != null)
                {
                    NameValueCollection collection = httpWebResponse.Headers;
                    token.TokenCode = collection[token.TokenCodeName];
                    token.SysTag = collection["SysTag"];
                }

                //读取数据流生成本地字符串
                using (StreamReader sr = new StreamReader(responseStream, pageEncoding))
                {
                    return sr.ReadToEnd();
                }
            }
            catch
            {
                // The exception is rethrown unchanged, keeping its stack trace; nothing is handled
                // here.
                throw;
            }
        }

        /// <summary>
        /// 上传进度
        /// </summary>
        public event UploadProcess OnUploadProcess;

        /// <summary>
        /// HttpPost 发送请求
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="formItems">表单数据项</param>
        /// <param name="cookieContainer">传入的cookie</param>
        /// <param name="refererUrl">来源URL</param>
        /// <param name="encoding">响应内容的编码类型（默认：utf8）</param>
        public string PostForm(string url, List<FormItemModel> formItems, CookieContainer cookieContainer = null,
                    string refererUrl = null, Encoding encoding = null, int timeOut = 20000, SingleToken token = null)
        {
            // This is an instance method because it raises OnUploadProcess. The timeout defaults
            // to 20000 ms.
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeOut;
            request.Accept = "*/*";
            request.KeepAlive = true;
            request.UserAgent = "Mozilla / 4.0 (compatible;MSIE 8.0;Windows NT 5.2; Trident / 4.0; .NET4.0C; .NET4.0E)";
            if(!string.IsNullOrEmpty(refererUrl))
            {
                request.Referer = refererUrl;
            }

            if (cookieContainer != null)
            {
                request.CookieContainer = cookieContainer;
            }

            // Token headers follow the same rule as in PostData, but nothing is read back from the
            // response here.
            if (token != null &&  string.IsNullOrEmpty(token.TokenCode) == false)
            {
                request.Headers.Add(token.TokenCodeName, token.TokenCode);
                if (string.IsNullOrEmpty(token.SysTag) == false)
                {
                    request.Headers.Add("SysTag", token.SysTag);
                }
                if (string.IsNullOrEmpty(token.SecretKey) == false)
                {
                    request.Headers.Add("SecretKey", token.SecretKey);
                }
            }

            // The boundary is "----" followed by the current tick count in hex, so it differs from
            // call to call.
            string boundary = "----" + System.DateTime.Now.Ticks.ToString("x");//分割符

            //请求头部信息 
            request.ContentType = string.Format("multipart/form-data; boundary={0}", boundary);

            //定义一个MemoryStream 
            MemoryStream formDataStream = new MemoryStream();
            // With no items the body stays empty, the content type becomes urlencoded, and a
            // zero-length request stream is still written.
            if (formItems != null && formItems.Count > 0)//有参数上传
            {
                // Each part template starts with CRLF so it separates itself from the previous
                // part. File parts are always labelled application/octet-stream.
                string formdataTemplateFile = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: application/octet-stream\r\n\r\n";
                string formdataTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                foreach (FormItemModel formItem in formItems)
                {
                    string formitem = null;
                    if (formItem.IsFile)//文件数据
                    {
                        formitem = string.Format(formdataTemplateFile, formItem.Key, formItem.FileName);
                    }
                    else//类似于html表单的数据
                    {
                        // Field values are inserted as-is, without any escaping.
                        formitem = string.Format(formdataTemplate, formItem.Key, formItem.Value);
                    }
                    byte[] formitembytes = null;
                    // The stream is empty only before the first part. Stripping that part's
                    // leading CRLF makes the body begin directly with "--boundary".
                    if (formDataStream.Length == 0)
                    {
                        formitembytes = Encoding.UTF8.GetBytes(formitem.Substring(2, formitem.Length - 2));
                    }
                    else
                    {
                        formitembytes = Encoding.UTF8.GetBytes(formitem);
                    }
                    formDataStream.Write(formitembytes, 0, formitembytes.Length);
                    // FileContent must report its Length. The using block disposes the caller's
                    // stream once it has been copied.
                    if (formItem.FileContent != null && formItem.FileContent.Length > 0)
                    {
                        using (Stream stream = formItem.FileContent)
                        {
                            byte[] buffer1 = new byte[1024];
                            int bytesRead = 0;
                            long uploadRead = 0;
                            while ((bytesRead = stream.Read(buffer1, 0, buffer1.Length)) != 0)
                            {
                                formDataStream.Write(buffer1, 0, bytesRead);
                                uploadRead += bytesRead;
                                if (OnUploadProcess != null)
                                {
                                    // Reports the file bytes buffered so far against the file
                                    // size. For example, a 2500-byte file gives 1024, 2048, then
                                    // 2500, assuming each read fills the buffer.
                                    OnUploadProcess(emPostStatus.ReadFile, uploadRead, formItem.FileContent.Length);
                                }
                            }
                        }
                    }
                }

                //结尾
                byte[] footer = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                // The closing delimiter "--boundary--" ends the multipart body.
                formDataStream.Write(footer, 0, footer.Length);
            }
            else
            {
                request.ContentType = "application/x-www-form-urlencoded;charset=utf-8";
            }
            // The whole body, including file contents, is buffered in memory first, so its exact
            // length is known before sending.
            request.ContentLength = formDataStream.Length;

            if(formDataStream != null)
            {
                // 写入请求流
                formDataStream.Position = 0;
                // The buffered body is copied to the request in 1 KB chunks. Each chunk raises
                // UploadFile progress with the total sent so far against the body length.
                Stream requestStream = request.GetRequestStream();
                byte[] buffer = new byte[1024];
                int bytesRead = 0;
                long uploadLength = 0;
                while ((bytesRead = formDataStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    requestStream.Write(buffer, 0, bytesRead);
                    uploadLength += bytesRead;
                    if (OnUploadProcess != null)
                    {
                        OnUploadProcess(emPostStatus.UploadFile, uploadLength, formDataStream.Length);
                    }
                }
                formDataStream.Close();
                requestStream.Close();
            }

            //获取响应流
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            //赋值cookie到传入的cookie泛型中
            if (cookieContainer != null)
            {
                // Set-Cookie values already reach the container through the request. This line
                // replaces the response's cookie collection with what the container holds for the
                // final response URI.
                response.Cookies = cookieContainer.GetCookies(response.ResponseUri);
            }

            using (Stream responseStream = response.GetResponseStream())
            {
                // The response is decoded as UTF-8 when no encoding is given.
                using (StreamReader myStreamReader = new StreamReader(responseStream, encoding ?? Encoding.UTF8))
                {
                    return myStreamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// 文件下载
        /// </summary>
        public event FileDownloaded OnFileDownloaded;

        /// <summary>
        /// 通知文件下载过程
        /// </summary>
        public event FileDownloading OnFileDownloading;

        /// <summary>
        /// 采用多线程的下载手段进行下载
        /// </summary>
        /// <param name="param">参数</param>
        public void DownloadFileForThread(DownParam param)
        {
            // Each call starts a new foreground thread, which by default keeps the process alive
            // until the download ends. Results come back only through the events.
            Thread td = new Thread(new ParameterizedThreadStart(Download));
            td.Start(param);
        }

        /// <summary>
        /// 下载文件 并且可断点续传
        /// </summary>
        /// <param name="param">参数</param>
        public void Download(object param)
        {
            // The cast sits outside the try block, so an argument that is not a DownParam raises
            // an InvalidCastException that is not handled here.
            DownParam dpam = (DownParam)param;
            long startPos = 0;
            FileStream fs = null;
            bool result = false;
            try
            {
                //判断要下载的文件是否存在
                if (File.Exists(dpam.Path))
                {
                    //删除已经存在的文件 用户选择重新下载时以前下载的内容被完全抹去
                    File.Delete(dpam.Path);
                }
                //创建空文件
                fs = new FileStream(dpam.Path, FileMode.Create);
                startPos = 0;
                //打开网络连接
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dpam.Url);
                if (startPos > 0)
                {
                    request.AddRange((int)startPos);            //设置Range值
                }
                // Cookie and token handling matches the other requests, using the lowercase fields
                // of DownParam.
                if (dpam.cookie != null)
                {
                    request.CookieContainer = dpam.cookie;
                }
                if (dpam.token != null && string.IsNullOrEmpty(dpam.token.TokenCode) == false)
                {
                    request.Headers.Add(dpam.token.TokenCodeName, dpam.token.TokenCode);
                    if(string.IsNullOrEmpty(dpam.token.SysTag) == false)
                    {
                        request.Headers.Add("SysTag", dpam.token.SysTag);
                    }
                    if(string.IsNullOrEmpty(dpam.token.SecretKey) == false)
                    {
                        request.Headers.Add("SecretKey", dpam.token.SecretKey);
                    }
                }

                //向服务器请求,获得服务器的回应数据流
                Stream ns = request.GetResponse().GetResponseStream();
                // Data is copied in chunks of up to 512 bytes. OnFileDownloading receives the size
                // of each chunk, not a running total, so handlers must add the sizes up
                // themselves.
                byte[] nbytes = new byte[512];
                int nReadSize = 0;
                nReadSize = ns.Read(nbytes, 0, nbytes.Length);
                while (nReadSize > 0)
                {
                    fs.Write(nbytes, 0, nReadSize);
                    if (OnFileDownloading != null)
                    {
                        OnFileDownloading(dpam, nReadSize);
                    }
                    nReadSize = ns.Read(nbytes, 0, nbytes.Length);
                }
                fs.Close();
                ns.Close();
                result = true;
            }
            catch (Exception es)
            {
                // Errors are only written to the console. The partly written file stays on disk,
                // and OnFileDownloaded is not raised.
                Console.WriteLine(es.Message);
                //关闭本地文件的读写
                if (fs != null)
                    fs.Close();
                result = false;
            }
            // OnFileDownloaded fires only after the whole stream has been written. When started
            // through DownloadFileForThread it runs on the worker thread, so handlers that touch
            // UI objects must switch threads.
            if (result)
            {
                if (OnFileDownloaded != null)
                {
                    OnFileDownloaded(dpam);
                }
            }
        }
    }
}
