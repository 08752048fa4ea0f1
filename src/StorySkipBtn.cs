/*
 * Passes skip-button clicks to the linked FirstGuide's SkipStory.
 */
using BrinoRel.UI.Component;

public class StorySkipBtn : IFUIButton
{
    public FirstGuide mFirstGuide;

    public override void OnButtonClicked(IFUIEvent evt)
    {
        mFirstGuide.SkipStory();
    }
}
