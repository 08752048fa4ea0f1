/*
 * Saves and loads objects as JSON files under Application.persistentDataPath using JsonUtility.
 */
using System.IO;
using BrinoRel.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BrinoRel.Util
{
    public class GameSaveLoadHelper
    {
        /// <summary>
        /// A missing file, a read error or a parse error all give null; errors are logged rather
        /// than thrown.
        /// </summary>
        public static T Load<T>(string filename) where T : class
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            if (File.Exists(path))
            {
                try
                {
                    using (StreamReader sr = File.OpenText(path))
                    {
                        string dataAsJson = sr.ReadToEnd();
                        return JsonUtility.FromJson<T>(dataAsJson);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
            return null;
        }

        /// <summary>
        /// Overwrites any existing file with indented JSON. Write errors are logged, not thrown, so
        /// callers get no signal of failure; serialization itself runs before the try.
        /// </summary>
        public static void Save<T>(string filename, T data)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            string dataAsJson = JsonUtility.ToJson(data, true);
            try
            {
                using (StreamWriter sw = File.CreateText(path))
                {
                    sw.Write(dataAsJson);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }
}
