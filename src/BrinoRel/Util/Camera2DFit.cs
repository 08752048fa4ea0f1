/*
 * Sizes the main orthographic camera so a portrait design resolution fits the screen, with
 * _DesiredHeight design pixels per world unit. Start caches the screen size and fit type, and
 * Update recomputes only when either changes. Setting mCameraFitType recomputes at once. FitHeight
 * keeps the design height and FitWidth keeps the design width. FitAuto picks whichever of the two
 * keeps the whole design area visible.
 */
using UnityEngine;

namespace BrinoRel.Util
{
    public class Camera2DFit : MonoBehaviour
    {
        /// 设计分辨率(默认540宽*960高)竖屏
        [Tooltip("设计分辨率(默认540宽*960高)竖屏")]
        //UI Canvas上的设计分辨率，默认不需要修改
        public Vector2 _DesignResolution = new Vector2(540f, 960f);

        /// <summary>
        /// 设计单位像素（默认100）尽量不要改
        /// </summary>
        [Tooltip("设计单位像素（默认100）尽量不要改")]
        public int _DesiredHeight = 100;

        /// <summary>
        /// UI适配方向
        /// </summary>
        public enum CameraFitType
        {
            //自动适配
            FitAuto,
            //适配宽度
            FitWidth,
            //适配高度
            FitHeight,
        }
        /// <summary>
        /// UI适配方向
        /// FitAuto自动根据屏幕尺寸适配
        /// FitWidth适配宽度
        /// FitHeight适配高度
        /// </summary>
        [Tooltip("UI适配方向\r\nFitAuto自动根据屏幕尺寸适配\r\nFitWidth适配宽度\r\nFitHeight适配高度")]
        public CameraFitType _CameraFitType;

        /// <summary>
        /// Last screen size seen, compared each frame to detect a change.
        /// </summary>
        private Vector2 resolution;
        /// <summary>
        /// Fit type used for the last recomputation.
        /// </summary>
        private CameraFitType currentFitType;

        /// <summary>
        /// The setter applies the new mode immediately instead of waiting for Update to notice it.
        /// </summary>
        [HideInInspector]
        public CameraFitType mCameraFitType
        {
            get
            {
                return _CameraFitType;
            }
            set
            {
                _CameraFitType = value;
                UpdateCamera();
            }
        }

        void Start()
        {
            resolution = new Vector2(Screen.width, Screen.height);
            currentFitType = _CameraFitType;
            UpdateCamera();
        }

        void Update()
        {
            if ((resolution.x != Screen.width) || (resolution.y != Screen.height) || (currentFitType != _CameraFitType))
            {
                resolution.x = Screen.width;
                resolution.y = Screen.height;
                currentFitType = _CameraFitType;
                this.UpdateCamera();
            }

        }

        /// <summary>
        /// Relies on Camera.main, so a camera tagged MainCamera must exist. Half the design height
        /// divided by pixels per unit gives the base size: 960 / 2 / 100 = 4.8.
        /// </summary>
        public void UpdateCamera()
        {
            float designAspect = _DesignResolution.x / _DesignResolution.y;
            float currentAspect = (float)Screen.width / (float)Screen.height;
            // Example: design 540x960 has aspect 0.5625 and a 1080x2400 screen has 0.45, so
            // adapter is 1.25. FitWidth then sets 6.0, which makes the 5.4-unit design width span
            // the screen.
            float adapter = designAspect / currentAspect;
            if (_CameraFitType == CameraFitType.FitHeight)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight;
                return;
            }
            if (_CameraFitType == CameraFitType.FitWidth)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight * adapter;
                return;
            }
            // In FitAuto, a screen as wide as or wider than the design keeps the height (4.8); a
            // narrower one falls through to the width formula.
            if (currentAspect >= designAspect)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight;
                return;
            }
            Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight * adapter;
        }

        /// <summary>
        /// Uses the design aspect in place of the screen aspect, so adapter is always 1 and every
        /// mode yields the same size, 4.8 with the defaults.
        /// </summary>
        public void UpdateCameraEditor()
        {
            float designAspect = _DesignResolution.x / _DesignResolution.y;
            float currentAspect = designAspect;
            float adapter = designAspect / currentAspect;
            if (_CameraFitType == CameraFitType.FitHeight)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight;
                return;
            }
            if (_CameraFitType == CameraFitType.FitWidth)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight * adapter;
                return;
            }
            if (currentAspect >= designAspect)
            {
                Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight;
                return;
            }
            Camera.main.orthographicSize = (_DesignResolution.y / 2) / _DesiredHeight * adapter;
        }

    }
}
