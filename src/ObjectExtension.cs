using System;
using System.Reflection;

namespace MelmeBex.CommonLibrary.GeneralLibrary
{
    /// <summary>
    /// object扩展方法
    /// </summary>
    public static class ObjectExtension
    {
        /// <summary>
        /// 设置对象的实例字段（含非公开字段及基类字段）
        /// </summary>
        /// <param name="obj">目标对象</param>
        /// <param name="fieldName">字段名称</param>
        /// <param name="value">字段值</param>
        public static void SetValue(this object obj, string fieldName, object value)
        {
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(obj, value);
                    return;
                }
            }
        }
    }
}
