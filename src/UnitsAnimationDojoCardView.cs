/*
 * Shows a character portrait on a card. Init turns the card to its front face, and focus, show,
 * hide and removal are passed on to the portrait, which Removing tears down and clears. Only the
 * private CreateCharPortrait creates the portrait, so these forwarding methods rely on it having
 * been set.
 */
using System.Collections.Generic;
using Calnorex.Commons.Unity;

public class UnitsAnimationDojoCardView : GameCardView
{
	private ViewPortrait portrait;
	
	private UITexture charTexture;
	
	protected override void Init()
	{
		base.Init( );
		FlipToFace( FrontFace, false, true );
	}
	
	private void CreateCharPortrait( string prefabPath, string animatorPath)
	{
		portrait = PortraitsManager.Instance.CreatePortrait( prefabPath, animatorPath, charTexture );
	}
	
	public void RemovePortrait()
	{
		if( portrait != null )
		{
			portrait.Remove( true );
		}
	}
	
	public override void Refresh()
	{
	}
	
	public override void SetFocus( bool active )
	{
		// The portrait is switched only when focus actually changes, before the base class records
		// the new state.
		if( focusState != active )
		{
			portrait.Enabled = active;
		}
		base.SetFocus( active );
	}
	
	public override void Show()
	{
		base.Show();
		portrait.Show();
	}
	
	public override void Hide()
	{
		base.Hide();
		portrait.Hide();
	}
	
	private void PlayPortraitAnimation()
	{
		portrait.ActorView.PlayAnimation( "CardIntro", 0.1f );
	}
	
	public void PlayAnimation( string animationName )
	{
		portrait.ActorView.PlayAnimation( animationName );
	}
	
	protected override void Removing()
	{
		base.Removing();
		portrait.Remove( true );
		portrait = null;
	}
}
