using UnityEngine;

namespace BrinoRel.Util
{
    public class JsonHelper
    {
        // Given JSON input:
        // {"Items":[{"PlayerId":1,"Name":"foo"},{"PlayerId":2,"Name":"bar"},{"PlayerId":3,"Name":"baz"}]}
        // this example will return a PlayerInfo array in results.
        //PlayerInfo[] players = JsonHelper.FromJson<PlayerInfo> (jsonString);
        public static T[] FromJson<T>(string json)
        {
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
            return wrapper.Items;
        }

        // Given a PlayerInfo array, this example will produce a 
        // JSON string in jsonString.
        // string jsonString = JsonHelper.ToJson<PlayerInfo> (players);
        public static string ToJson<T>(T[] array)
        {
            Wrapper<T> wrapper = new Wrapper<T>();
            wrapper.Items = array;
            return JsonUtility.ToJson(wrapper);
        }

        [System.Serializable]
        private class Wrapper<T>
        {
            public T[] Items;
        }
    }
}
