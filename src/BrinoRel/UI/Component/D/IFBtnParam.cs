/*
 * A serializable key/value pair attached to buttons that holds either a string value or an
 * arbitrary object. Once the object is set, it takes precedence in both GetValue and ToString. The
 * PutValue overloads return the instance so calls can be chained.
 */
namespace BrinoRel.UI.Component.D
{
    /// <summary>
    /// 按钮参数
    /// </summary>
    [System.Serializable]
    public class IFBtnParam
    {
        public string key;

        /// <summary>
        /// 值
        /// </summary>
        public string value;

        /// <summary>
        /// 自定义数据
        /// </summary>
        protected System.Object valueObject;

        public System.Object GetValue()
        {
            if (valueObject != null)
            {
                return valueObject;
            }
            return value;
        }

        /// <summary>
        /// Setting a string does not clear a previously stored object, so GetValue still returns
        /// that object.
        /// </summary>
        public IFBtnParam PutValue(string key, string value)
        {
            this.key = key;
            this.value = value;
            return this;
        }

        public IFBtnParam PutValue(string key, System.Object value)
        {
            this.key = key;
            this.valueObject = value;
            return this;
        }

        public string ToString()
        {
            if (valueObject != null)
            {
                // JsonUtility writes the object's serializable fields; for example, key "hp" with
                // an object whose public int v is 3 gives {hp:{"v":3}}.
                return "{" + key + ":" + UnityEngine.JsonUtility.ToJson(valueObject) + "}";
            }
            return "{" + key + ":" + value + "}";
        }
    }
}
