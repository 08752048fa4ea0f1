/*
 * Loads JSON text assets from Resources into a wrapper holding exportfile, comment and a data list
 * of T, decoded by JsonUtility.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BrinoRel.Util
{
    public class JsonDataHelper<T>
    {
        public string exportfile;
        public string comment;
        public List<T> data;


        public static JsonDataHelper<T> LoadJsonResources(string path)
        {
            TextAsset textAsset = Resources.Load<TextAsset>(path);
            string json = textAsset.text;
            return CreateDataFromJSON(json);
        }

        /// <summary>
        /// Yields the ResourceRequest to wait for the load, then yields the decoded wrapper as the
        /// enumerator's final value.
        /// </summary>
        public static IEnumerator LoadJsonResourcesAsyn<T1>(string path)
        {
            ResourceRequest rr = Resources.LoadAsync<TextAsset>(path);
            yield return rr;
            TextAsset textAsset = (TextAsset)rr.asset;
            yield return JsonDataHelper<T1>.CreateDataFromJSON(textAsset.text);
        }

        /// <summary>
        /// On malformed JSON the error is logged and an empty wrapper with default fields is
        /// returned instead of null.
        /// </summary>
        public static JsonDataHelper<T> CreateDataFromJSON(string json)
        {
            try
            {
                return JsonUtility.FromJson<JsonDataHelper<T>>(json);
            }
            catch
            {
                Debug.LogError("JSON Decode Error!");
                return new JsonDataHelper<T>();
            }
        }
    }
}
