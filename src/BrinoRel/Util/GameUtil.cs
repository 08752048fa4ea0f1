/*
 * Lazily created singleton that gives game code time, input and layout helpers. The input checks
 * read the first touch or the left mouse button for the current frame. TouchDown and TouchMove set
 * one shared flag that CanProcessTouchUp reports, so calling them in that order tells a tap from a
 * drag. The sprite lookups cast a screen point into 2D physics and turn the hit into a 0–1
 * position on the sprite. The centring helpers briefly reset a parent's transform to measure its
 * renderers' combined bounds, then restore it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace BrinoRel.Util
{
    public class GameUtil
    {
        private GameUtil()
        {
        }

        /// <summary>
        /// Built on first access and shared after that; there is no locking.
        /// </summary>
        public static GameUtil Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameUtil();
                }
                return _instance;
            }
        }

        public int GetTickCountFromSystemStartup()
        {
            // Milliseconds since system start as an int, so the value wraps to negative after
            // about 24.9 days of uptime.
            return Environment.TickCount;
        }

        /// <summary>
        /// DateTime.Now is local time, and DateTimeOffset applies the local offset, so the result
        /// is the Unix milliseconds of the current instant.
        /// </summary>
        public long CurrentTimeStamp => new DateTimeOffset(DateTime.Now).ToUnixTimeMilliseconds();

        public long CurrentDayTimeStamp
        {
            get
            {
                var now = DateTime.Now;
                // Midnight local time today; at 15:30 the result is the timestamp of 00:00 that
                // same day.
                var time = new DateTime(now.Year, now.Month, now.Day);
                return new DateTimeOffset(time).ToUnixTimeMilliseconds();
            }
        }

        public bool IsTouchDown()
        {
            // && binds tighter than ||, so this is true when the first touch began this frame or
            // the left mouse button went down.
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0);
        }

        public bool IsTouchMove()
        {
            // Only touches are checked; a mouse drag never returns true.
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved;
        }

        public bool IsTouchUp()
        {
            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0);
        }

        public bool IsPointerOverGameObject()
        {
            // The parameterless check covers the mouse or default pointer, and the loop then
            // checks each active touch by its fingerId. EventSystem.current must exist.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return true;
            }
            foreach (var touch in Input.touches)
            {
                if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
                {
                    return true;
                }
            }
            return false;
        }

        public bool GetUVInSpriteFromPosition(ref Vector2 uv, out SpriteRenderer spriteRenderer)
        {
            return GetUVInSpriteFromPosition(ref uv, out spriteRenderer, Input.mousePosition, Camera.main);
        }

        public void TouchDown()
        {
            // Arms a tap; any TouchMove before the touch-up clears it again.
            mCanProcessTouchUp = true;
        }

        public void TouchMove()
        {
            mCanProcessTouchUp = false;
        }

        public bool CanProcessTouchUp()
        {
            return mCanProcessTouchUp;
        }

        public Vector3 ScreenCenter()
        {
            // Integer division runs before the conversion, so a width of 1081 gives 540.
            return new Vector3(Screen.width / 2, Screen.height / 2, 0);
        }

        public bool GetUVInSpriteFromPosition(ref Vector2 uv, out SpriteRenderer spriteRenderer,
            Vector2 mousePosition)
        {
            return GetUVInSpriteFromPosition(ref uv, out spriteRenderer, mousePosition, Camera.main);
        }

        public bool GetUVInSpriteFromPosition(ref Vector2 uv, out SpriteRenderer spriteRenderer, Camera camera)
        {
            return GetUVInSpriteFromPosition(ref uv, out spriteRenderer, Input.mousePosition, camera);
        }

        public bool GetUVInSpriteFromPosition(ref Vector2 uv, out SpriteRenderer spriteRenderer, Vector2 mousePosition,
            Camera camera)
        {
            // A zero direction turns the raycast into a point test for a collider under the screen
            // position.
            var hit2D = Physics2D.Raycast(camera.ScreenToWorldPoint(mousePosition), Vector2.zero);
            if (hit2D.collider != null)
            {
                spriteRenderer = hit2D.collider.GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    // The hit point is converted into the collider's local space. uv then measures
                    // it from the centre of spriteRenderer.size: for size (4,2) and local
                    // (1,-0.5), uv = ((1+2)/4, (-0.5+1)/2) = (0.75, 0.25).
                    var vector = hit2D.collider.transform.InverseTransformPoint(new Vector3(hit2D.point.x, hit2D.point.y));
                    uv.x = (vector.x + spriteRenderer.size.x / 2f) / spriteRenderer.size.x;
                    uv.y = (vector.y + spriteRenderer.size.y / 2f) / spriteRenderer.size.y;
                    return true;
                }
            }
            // On a miss, uv keeps whatever value the caller passed in.
            spriteRenderer = null;
            return false;
        }

        public bool IsScreenAbove18x9()
        {
            var height = (float)Screen.height;
            var width = (float)Screen.width;
            // Height over width: 2340x1080 gives about 2.17 (true), while 1920x1080 gives about
            // 1.78 (false).
            var aspectRatio = height / width;
            return aspectRatio >= 2f;
        }

        public Vector3 GetTransformCenterV3(Transform parent)
        {
            Vector3 localPosition = parent.localPosition;
            Quaternion localRotation = parent.localRotation;
            Vector3 localScale = parent.localScale;
            // Resetting the pose puts the renderer bounds in the parent's own frame. The saved
            // local values are put back before returning.
            parent.position = Vector3.zero;
            parent.rotation = Quaternion.Euler(Vector3.zero);
            parent.localScale = Vector3.one;
            Vector3 center = Vector3.zero;
            Renderer[] componentsInChildren = parent.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in componentsInChildren)
            {
                center += renderer.bounds.center;
            }
            center /= Math.Max(1, componentsInChildren.Length);
            // The box starts with zero size at the averaged point, then grows to cover every
            // renderer. With no renderers, the centre stays at zero.
            var bounds = new Bounds(center, Vector3.zero);
            foreach (Renderer renderer in componentsInChildren)
            {
                bounds.Encapsulate(renderer.bounds);
            }
            parent.localPosition = localPosition;
            parent.localRotation = localRotation;
            parent.localScale = localScale;
            return bounds.center + parent.position;
        }

        public void GetTransformCenter(Transform parent)
        {
            Vector3 position = parent.position;
            Quaternion rotation = parent.rotation;
            Vector3 localScale = parent.localScale;
            parent.position = Vector3.zero;
            parent.rotation = Quaternion.Euler(Vector3.zero);
            parent.localScale = Vector3.one;
            Vector3 center = Vector3.zero;
            Renderer[] componentsInChildren = parent.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in componentsInChildren)
            {
                center += renderer.bounds.center;
            }
            center /= Math.Max(1, componentsInChildren.Length);
            var bounds = new Bounds(center, Vector3.zero);
            foreach (Renderer renderer in componentsInChildren)
            {
                bounds.Encapsulate(renderer.bounds);
            }
            parent.position = position;
            parent.rotation = rotation;
            parent.localScale = localScale;
            // Enumerating a Transform visits direct children only. Each child is shifted by the
            // centre in world units, and the parent then moves by the same amount.
            foreach (Transform child in parent)
            {
                child.position -= bounds.center;
            }
            parent.transform.position = bounds.center + parent.position;
        }

        private static GameUtil _instance;
        /// <summary>
        /// Tap flag shared by TouchDown, TouchMove and CanProcessTouchUp.
        /// </summary>
        protected bool mCanProcessTouchUp;
    }
}
