/*
 * Holds one named value together with its runtime type and a description, and renders it as a
 * configuration entry of the form Name,Description=Value. The Value setter keeps ValueType in step
 * with any non-null object stored. ValueStr uses that type to choose between Base64, a fixed date
 * format and plain ToString.
 */
using System;


namespace DorsaVo.BaseCom.Model
{
    /// <summary>
    /// 列值定义
    /// </summary>
    public class ColumnValueInfo
    {
        /// <summary>
        /// Backing field for Value; assign through the property so that ValueType follows.
        /// </summary>
        private object _Value = null;
        public string Name = "";
        /// <summary>
        /// Defaults to string until a non-null value is stored. Setting null afterwards leaves the
        /// last type in place.
        /// </summary>
        public Type ValueType = typeof(string);
        /// <summary>
        /// 值的说明（配置文件中）
        /// </summary>
        public string Description = "";
        public ColumnValueInfo()
        {
        }

        public ColumnValueInfo(string name, object value)
        {
            Name = name;
            this.Value = value;
        }

        public ColumnValueInfo(string name, object value, string description)
        {
            Name = name;
            this.Value = value;
            this.Description = description;
        }

        /// <summary>
        /// 值
        /// </summary>
        public object Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                if (value != null)
                {
                    ValueType = value.GetType();  
                }
            }
        }

        /// <summary>
        /// 获取值的字符串格式
        /// </summary>
        public string ValueStr
        {
            get
            {
                if (Value == null)
                {
                    return "";
                }
                // Checks ValueType, not the stored object, so the two must agree. They always
                // agree when the value was set through the property and ValueType was not assigned
                // afterwards.
                if (ValueType.Equals(typeof(byte[])))
                {
                    return Convert.ToBase64String((byte[])Value);
                }
                if (ValueType.Equals(typeof(DateTime)))
                {
                    return ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss");
                }
                return Value.ToString();
            }
        }

        /// <summary>
        /// 转换成配置文件字符串
        /// </summary>
        /// <returns></returns>
        public string ToConfigString()
        {
            // Name Port, Description Serial and value 9600 give Port,Serial=9600. Commas or equals
            // signs inside the parts are not escaped.
            return Name + "," + Description + "=" + ValueStr;
        }

        /// <summary>
        /// Value is assigned after ValueType, so its setter derives the type again from the object.
        /// The stored object reference is shared with the original rather than copied.
        /// </summary>
        public ColumnValueInfo Clone()
        {
            return
                new ColumnValueInfo()
                {
                    Name = this.Name,
                    ValueType = this.ValueType,
                    Value = this.Value,
                    Description = this.Description
                };
        }
    }
}
