using System.Collections.Generic;

/// <summary>
/// The view of one part of a unit made of several linked units (a boss whose parts fight as
/// squads of their own): it knows the views of the other parts it is linked to.
/// </summary>
public class LinkedActorViewController : ActorViewController
{
    private readonly List<LinkedActorViewController> linkedViews = new List<LinkedActorViewController>();

    public IList<LinkedActorViewController> LinkedViews
    {
        get { return linkedViews.AsReadOnly(); }
    }

    /// <summary>
    /// Links the view of another part; itself and a view already linked are left out.
    /// </summary>
    public void AddLinkedActorView(LinkedActorViewController view)
    {
        if (view != null && view != this && !linkedViews.Contains(view))
        {
            linkedViews.Add(view);
        }
    }
}
