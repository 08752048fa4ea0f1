/*
 * Base MonoBehaviour for UI components that combines a serialized key/value parameter list with a
 * per-frame queue of timed events. Parameters are looked up by key and converted to int or string
 * with fallbacks. They are added or overwritten through UpdateParam, which returns the component
 * so calls can be chained. Subclasses queue timed events with AddUpdateTickEvent. Update feeds
 * each queued event the frame's delta time and drops any that report completion.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BrinoRel.UI;
using BrinoRel.UI.Component;
using BrinoRel.UI.Component.D;
using BrinoRel.Util;
using UnityEngine;

namespace BrinoRel.UI.Component
{
    public class IFBaseComponent : MonoBehaviour
    {
        /// <summary>
        /// Hidden in the Inspector but still serialized, so values set from code or editor scripts
        /// persist with the object; it may stay null until UpdateParam creates it.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<IFBtnParam> ComponentParams;
        /// <summary>
        /// Created lazily by AddUpdateTickEvent; null means no event was ever queued.
        /// </summary>
        protected List<IFUpdateEvent> mListIFUpdateEvent;

        protected void Awake()
        {
        }

        /// <summary>
        /// Empty, but IFProgressBar hides it with new and still calls base.Start.
        /// </summary>
        protected void Start()
        {

        }

        protected void Update()
        {
            if (mListIFUpdateEvent != null && mListIFUpdateEvent.Count > 0)
            {
                // Finished events are collected first and removed after the loop, because removing
                // entries while indexing the list would skip the entry that follows each removal.
                var arrs = mListIFUpdateEvent;
                List<IFUpdateEvent> removed = null;
                float tick = Time.deltaTime;
                // Count is read once, so an event appended while this loop runs is first ticked on
                // the next frame.
                var count = arrs.Count;
                for (int i = 0; i < count; i++)
                {
                    var item = arrs[i];
                    // A return of true from Update marks the event as finished.
                    if (item.Update(tick))
                    {
                        if (removed == null)
                        {
                            removed = new List<IFUpdateEvent>();
                        }
                        removed.Add(item);
                    }
                }

                if (removed != null && removed.Count > 0)
                {
                    count = removed.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // Remove deletes the first equal entry, so each finished event is taken
                        // out once.
                        arrs.Remove(removed[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Searches only while the referenced field is still null, so a value already assigned is
        /// kept; the fallback looks through children, including inactive ones.
        /// </summary>
        public void GetOrNullCheckComponentOrInChindren<T>(ref T t) where T : UnityEngine.Component
        {
            if (t == null)
            {
                t = GetComponent<T>();
                if (t == null)
                {
                    t = gameObject.GetComponentInChildren<T>(true);
                }
            }
        }

        /// <summary>
        /// Returns the existing component on this object and adds one only when none is there, so
        /// repeated calls do not stack copies.
        /// </summary>
        public T GetOrCreateComponent<T>() where T : UnityEngine.Component
        {
            T data = GetComponent<T>();
            if (data == null)
            {
                data = gameObject.AddComponent<T>();
            }
            return data;
        }

        /// <summary>
        /// Same lookup order as GetOrNullCheckComponentOrInChindren, but returns the result; null
        /// when neither this object nor any child, active or not, has one.
        /// </summary>
        public T GetComponentOrInChindren<T>() where T : UnityEngine.Component
        {
            T data = GetComponent<T>();
            if (data == null)
            {
                data = gameObject.GetComponentInChildren<T>(true);
            }
            return data;
        }

        public int GetIntParamKV(string key, int? def)
        {
            return GetIntParamKV(key, ComponentParams, def);
        }
        /// <summary>
        /// The value is turned into text and parsed, so both stored ints and numeric strings work:
        /// "12" gives 12, while "abc", a missing key or a null value fall back to def, or 0 when
        /// def is null. The do/while(false) lets break skip that fallback after a successful parse.
        /// </summary>
        public int GetIntParamKV(string key, List<IFBtnParam> attr, int? def = null)
        {
            object val = GetParamKV(key, attr);
            int r;
            do
            {
                if (val != null)
                {
                    try
                    {
                        r = int.Parse(val + "");
                        break;
                    }
                    catch { }
                }
                return def ?? 0;
            } while (false);
            return r;
        }

        public string GetStringParamKV(string key)
        {
            return GetStringParamKV(key, ComponentParams);
        }
        public string GetStringParamKV(string key, List<IFBtnParam> attr)
        {
            return GetStringParamKV(key, attr, "");
        }
        /// <summary>
        /// Any found value is converted by string concatenation; a missing key or null value
        /// returns def, and a null def becomes "".
        /// </summary>
        public string GetStringParamKV(string key, List<IFBtnParam> attr, string def)
        {
            object val = GetParamKV(key, attr);
            if (val != null)
            {
                try
                {
                    return val + "";
                }
                catch { }
            }
            return def ?? "";
        }

        public object GetParamKV(string key)
        {
            return GetParamKV(key, ComponentParams);
        }
        /// <summary>
        /// Returns the value of the first entry whose key equals key exactly and case-sensitively;
        /// entries with a null key are skipped, and a null list, a null key or no match gives null.
        /// </summary>
        public object GetParamKV(string key, List<IFBtnParam> attr)
        {
            if (attr != null)
            {
                IFBtnParam ifparam = attr.FirstOrDefault(d => d.key != null && d.key.Equals(key));
                if (ifparam != null)
                {
                    return ifparam.GetValue();
                }
            }
            return null;
        }

        /// <summary>
        /// Shorthand that stores v under the key "op".
        /// </summary>
        public IFBaseComponent UpdateParamOP(System.Object v)
        {
            return UpdateParam("op", v);
        }
        /// <summary>
        /// Overwrites the first entry with key k or appends a new one, so a key set only through
        /// this method appears once; returns this for chaining.
        /// </summary>
        public IFBaseComponent UpdateParam(string k, System.Object v)
        {
            if (ComponentParams == null)
            {
                ComponentParams = new List<IFBtnParam>();
            }
            IFBtnParam ifparam = ComponentParams.FirstOrDefault(d => d.key != null && d.key.Equals(k));
            if (ifparam != null)
            {
                ifparam.PutValue(k, v);
            }
            else
            {
                ComponentParams.Add(new IFBtnParam().PutValue(k, v));
            }
            return this;
        }

        /// <summary>
        /// Appends without checking the key, so the same key can be queued more than once; each
        /// event is then ticked by Update until it reports finished.
        /// </summary>
        protected void AddUpdateTickEvent(string key, float updateTick, ActionWithParams callback, int count = 0)
        {
            if (mListIFUpdateEvent == null)
            {
                mListIFUpdateEvent = new List<IFUpdateEvent>();
            }
            mListIFUpdateEvent.Add(new IFUpdateEvent()
            {
                key = key,
                updateTick = updateTick,
                updateCallBack = callback,
                updateCount = count,
            });

        }
    }
}
