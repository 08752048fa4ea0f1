/*
 * Declares a class whose only constructor does nothing.
 */
using UnityEngine;

namespace BrinoRel.Util
{
    /// <summary>
    /// 游戏的处理程序
    /// </summary>
    public class GameHandle
    {
        public GameHandle()
        {
         
        }
    }
}
