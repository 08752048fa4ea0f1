/*
 * Ignores clicks while already selected; otherwise handles them as the base button does.
 */
using BrinoRel.UI.Component;

public class UIPanelTaskSelButton : IFUISelectButton{
   public override void OnButtonClicked(IFUIEvent evt){
      if(!Select){
         base.OnButtonClicked(evt);
      }
   }
}
