/*
 * Sends plain-text mail over SMTP, building a fresh SmtpClient from the public settings on every
 * SendMail call. Addresses are given either as "address|display name" or as a bare address. Set
 * the server, port, SSL and login properties before calling SendMail, because they are copied into
 * the client only when it is created. Both sending modes report their outcome through the
 * AfterSendMail and SendMailError events. A synchronous send raises them directly, while an
 * asynchronous send raises them later from Client_SendCompleted.
 */
using System;
using System.Net;
using System.Text;
using System.Net.Mail;
using System.ComponentModel;


namespace MelmeBex.CommonLibrary.GeneralLibrary.Net
{
    /// <summary>
    /// 表示SMTP邮件发送封装
    /// </summary>
    public class SMTPMailClient
    {
        /// <summary>
        /// 认证的用户名
        /// </summary>
        public string LoginUserName { get; set; }

        /// <summary>
        /// 认证的密码
        /// </summary>
        public string LoginPassword { get; set; }

        /// <summary>
        /// SMTP服务器
        /// </summary>
        public string SMTPServer { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 是否使用安全套接字层(SSL)加密连接
        /// </summary>
        public bool EnableSsl { get; set; }

        /// <summary>
        /// 邮件发送后触发的委托
        /// </summary>
        public event Delegate_AfterSendMail AfterSendMail;

        /// <summary>
        /// 邮件发送失败触发的委托
        /// </summary>
        public event Delegate_SendMailError SendMailError;

        /// <summary>
        /// Set by CreateSmtpClient and cleared at the start of each SendMail, so changes to the
        /// properties apply on the next send.
        /// </summary>
        private SmtpClient Client;

        /// <summary>
        /// 表示SMTP邮件发送封装
        /// </summary>
        public SMTPMailClient()
        {
            // Port stays 0 and EnableSsl stays false unless the caller sets them.
            SMTPServer = String.Empty;
            LoginUserName = String.Empty;
            LoginPassword = String.Empty;
        }

        /// <summary>
        /// 对SmtpClient类的实例Client初始化
        /// </summary>
        private void CreateSmtpClient()
        {
            // A client is built only when none exists, and the current property values are copied
            // at this point.
            if (Client == null)
            {
                Client = new SmtpClient();
                Client.Host = SMTPServer;
                Client.Port = Port;
                Client.EnableSsl = EnableSsl;
                // Default credentials are turned off so that the NetworkCredential made from the
                // login properties is used.
                Client.UseDefaultCredentials = false;
                Client.Credentials = new NetworkCredential(LoginUserName, LoginPassword);
                // SmtpClient raises SendCompleted only for SendAsync, so this handler serves just
                // the asynchronous path.
                Client.SendCompleted += new SendCompletedEventHandler(Client_SendCompleted);
                Client.DeliveryMethod = SmtpDeliveryMethod.Network;
            }
        }

        /// <summary>
        /// 邮件异步发送后处理时间
        /// </summary>
        private void Client_SendCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A non-null Error means the asynchronous send failed, and the exception is handed on
            // to SendMailError.
            if (e.Error != null)
            {
                if (SendMailError != null)
                    SendMailError(this, e.Error);
            }
            else
            {
                if (AfterSendMail != null)
                    AfterSendMail(this, "CZ");
            }
        }

        /// <summary>
        /// 邮件发送
        /// </summary>
        /// <param name="FromAddress">发件人</param>
        /// <param name="ToAddressList">收件人</param>
        /// <param name="Subject">邮件标题</param>
        /// <param name="Body">邮件内容</param>
        /// <param name="IsAsync">是否异步发送</param>
        public void SendMail(string FromAddress, string[] ToAddressList, string Subject, string Body, bool IsAsync)
        {
            //每次发送使用按当前设置新建的SmtpClient，异步发送之间互不等待
            Client = null;
            CreateSmtpClient();
            MailMessage MyMail = new MailMessage();

            MailAddress MlFrom = null;
            if (FromAddress.IndexOf('|') > 0)
            {
                string[] MailFrom = FromAddress.Split('|');
                MlFrom = new MailAddress(MailFrom[0], MailFrom[1], Encoding.UTF8);
            }
            else
            {
                // Without a separator, the address also serves as the display name.
                MlFrom = new MailAddress(FromAddress, FromAddress, Encoding.UTF8);
            }
            MyMail.From = MlFrom;

            // Each recipient follows the same "address|name" rule. Parsing errors here occur
            // outside the try block, so they reach the caller.
            foreach (string s in ToAddressList)
            {
                string[] MailTo;
                MailAddress MlTo = null;
                if (s.IndexOf('|') > 0)
                {
                    MailTo = s.Split('|');
                    MlTo = new MailAddress(MailTo[0], MailTo[1], Encoding.UTF8);
                }
                else
                    MlTo = new MailAddress(s, s, Encoding.UTF8);
                MyMail.To.Add(MlTo);
            }

            MyMail.Subject = Subject;
            MyMail.Body = Body;
            // UTF-8 is set for both body and subject so that non-ASCII text is encoded
            // consistently.
            MyMail.BodyEncoding = Encoding.UTF8;
            MyMail.SubjectEncoding = Encoding.UTF8;
            if (IsAsync)
            {
                string Guid = "CZ";
                // This call returns at once, and success or failure arrives later through
                // Client_SendCompleted.
                Client.SendAsync(MyMail, Guid);
            }
            else
            {
                try
                {
                    // Exceptions from Send are caught and passed to SendMailError instead of being
                    // thrown. If no handler is attached, they go no further.
                    Client.Send(MyMail);
                    if (AfterSendMail != null)
                        AfterSendMail(this, "CZ");
                }
                catch (Exception exc)
                {
                    if (SendMailError != null)
                        SendMailError(this, exc);
                }
            }
        }

    }
}
