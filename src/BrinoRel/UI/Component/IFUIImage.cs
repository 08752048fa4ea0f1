/*
 * An IFBaseComponent for images that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using BrinoRel.UI.Component.D;
using DG.Tweening;
using Spine.Unity;
using BrinoRel.UI.I;
using BrinoRel.Util;
using Spine;

namespace BrinoRel.UI.Component
{
    public class IFUIImage : IFBaseComponent
    {
    }
}
