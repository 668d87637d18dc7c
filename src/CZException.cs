/*
 * Builds an exception that carries an integer code, the type that raised it, a full text such as
 * another exception's stack trace, and the name of the calling method or property. Every
 * constructor except the deserialization one calls GetPropertyAndMethodName, which walks two stack
 * frames up to find the code that created the exception. GetObjectData and the deserialization
 * constructor use the same four keys, so these extra fields survive a serialization round trip.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// 异常
    /// </summary>
    /// <remarks>
    /// 基础类是<see cref="Exception"/>类
    /// </remarks>
    [Serializable]
    public class CZException:Exception
    {

        /// <summary>
        /// Set to 0 by the (Type, Exception) constructor, to the caller's value by the
        /// four-argument constructor, and left at the int default of 0 by the others.
        /// </summary>
        private int _Code;
        /// <summary>
        /// 异常的代码
        /// </summary>
        public int Code
        {
            get { return _Code; }
            set { _Code = value; }
        }

        /// <summary>
        /// Holds ex.ToString() when an inner exception is wrapped, including its stack trace. It
        /// stays null when the four-argument constructor receives null.
        /// </summary>
        private string _FullMessage;
        /// <summary>
        /// 异常完整消息
        /// </summary>
        public string FullMessage
        {
            get { return _FullMessage; }
            set { _FullMessage = value; }
        }

        /// <summary>
        /// Can stay null. ToString then prints an empty string in its place.
        /// </summary>
        private Type _ClassType;
        /// <summary>
        /// 异常的类
        /// </summary>
        public Type ClassType
        {
            get { return _ClassType; }
            set { _ClassType = value; }
        }

        /// <summary>
        /// Filled at construction from the stack rather than by the caller, so it names whatever
        /// method or property executed "new CZException(...)".
        /// </summary>
        private string _MethodName;
        /// <summary>
        /// 异常的方法名称
        /// </summary>
        /// <remarks>
        /// 自动设置调用的属性或者是方法名称
        /// </remarks>
        public string MethodName
        {
            get { return _MethodName; }
            set { _MethodName = value; }
        }

        #region "构造器"

        /// <summary>
        /// 初始化异常<see cref="CZException"/> （默认构造器）
        /// </summary>
        public CZException()
        {
        }

        /// <summary>
        /// 初始化异常<see cref="CZException" />
        /// </summary>
        /// <param name="type">抛出异常的类</param>
        /// <param name="ex">要继承的异常</param>
        /// <remarks>
        /// 该构造器常用于catch (Exception ex) { throw new CZException(Utils.GetThisMethod(), ex); } 等
        /// </remarks>
        public CZException(Type type, Exception ex)
        {
            //自动设置调用的属性或者是方法名称
            MethodName = GetPropertyAndMethodName();
            //将错误代码置 0
            Code = 0;
            //设置异常的类
            ClassType = type;

            //设置message
            this.SetValue("_message", ex.Message);
            //将异常堆栈信息放入
            FullMessage = ex.ToString();
        }

        /// <summary>
        /// 初始化异常<see cref="CZException" />
        /// </summary>
        /// <param name="code">异常编码0,正常为-1</param>
        /// <param name="type">异常类型</param>
        /// <param name="message">异常的基本信息</param>
        /// <param name="fullMessage">异常的完整消息</param>
        public CZException(int code, Type type, string message, string fullMessage)
        {
            //设置message
            this.SetValue("_message", message);
            //自动设置调用的属性或者是方法名称
            MethodName = GetPropertyAndMethodName();
            //设置异常的类
            ClassType = type;
            //如果异常的完整信息不为空则取
            if (fullMessage != null) FullMessage = fullMessage;
            //设置代码
            Code = code;
        }

        /// <summary>
        /// 初始化异常<see cref="CZException" />
        /// </summary>
        /// <param name="message">异常的基本信息</param>
        public CZException(string message)
        {
            //自动设置调用的属性或者是方法名称
            MethodName = GetPropertyAndMethodName();

            // The message reaches the exception only through SetValue here, because this
            // constructor calls the parameterless base constructor.
            this.SetValue("_message", message);
        }

        /// <summary>
        /// 初始化异常<see cref="CZException" />
        /// </summary>
        /// <param name="message">异常的基本信息</param>
        /// <param name="inner">异常消息堆栈</param>
        public CZException(string message, Exception inner)
            : base(message, inner)
        {
            //自动设置调用的属性或者是方法名称
            MethodName = GetPropertyAndMethodName();
        }

        /// <summary>
        /// 初始化异常<see cref="CZException" />
        /// </summary>
        /// <param name="info">序列化数据</param>
        /// <param name="context">序列化文本</param>
        public CZException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            //还原序列化时保存的代码、完整消息、类与方法名称
            Code = info.GetInt32("Code");
            // These keys must match the names written in GetObjectData. Renaming either side
            // breaks deserialization of these fields.
            FullMessage = info.GetString("FullMessage");
            ClassType = (Type)info.GetValue("ClassType", typeof(Type));
            MethodName = info.GetString("MethodName");
        }

        #endregion "构造器"

        /// <summary>
        /// 序列化时保存代码、完整消息、类与方法名称
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call runs first so that the standard exception data is stored alongside the
            // four extra values.
            base.GetObjectData(info, context);
            info.AddValue("Code", Code);
            info.AddValue("FullMessage", FullMessage);
            info.AddValue("ClassType", ClassType);
            info.AddValue("MethodName", MethodName);
        }

        /// <summary>
        /// 得到详细的字符串信息
        /// </summary>
        /// <returns>异常信息字符串</returns>
        public override string ToString()
        {
            // Null fields print as empty text. For example, Code 5 with message "x" and no type
            // prints "Code:5", "message:x", then an empty "Type:" line.
            return string.Format("Code:{0}\r\nmessage:{1}\r\nType:{2}\r\n方法名称:{3}\r\nFull Description:\r\n{4}", Code, this.Message,
                ClassType == null ? "" : ClassType.ToString(),
                 MethodName == null ? "" : MethodName,
                FullMessage == null ? "" : FullMessage);
        }


        /// <summary>
        /// 得到属性或者方法的全称
        /// </summary>
        /// <returns>属性名称或者方法名称</returns>
        /// <remarks>
        /// 根据是否获取属性名称，组合属性或方法的全称
        /// </remarks>
        private string GetPropertyAndMethodName()
        {
            // Frame 0 is this method and frame 1 is the CZException constructor, so frame 2 is the
            // code that created the exception.
            var m = new System.Diagnostics.StackFrame(2).GetMethod();

            // Matches accessors of any visibility, so a call made from inside get_Name or set_Name
            // resolves to the property that owns that accessor.
            var p = m.DeclaringType.GetProperties(System.Reflection.BindingFlags.Public | 
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | 
                System.Reflection.BindingFlags.NonPublic).Where(x=>x.GetGetMethod(true) == m || x.GetSetMethod(true) == m).FirstOrDefault();
            // A property match returns "Name" instead of the accessor name "get_Name".
            if (p != null) 
                return p.Name;

            // No property owns this method, so the plain method name is returned.
            return m.Name;
        }

    }
}
