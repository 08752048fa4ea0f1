/*
 * Attribute that stores a display name on a serialized field, for the fields that write it
 * qualified as [BrinoRel.HeaderName(...)]; same shape as the global HeaderNameAttribute.
 */
using UnityEngine;

namespace BrinoRel
{
    /// <summary>
    /// 自定义Unity的Inspector名称的特性
    /// </summary>
    public class HeaderNameAttribute : PropertyAttribute
    {
        public string Name { get; private set; }

        /// <summary>
        /// 自定义名字
        /// </summary>
        /// <param name="name"></param>
        public HeaderNameAttribute(string name)
        {
            Name = name;
        }
    }
}
