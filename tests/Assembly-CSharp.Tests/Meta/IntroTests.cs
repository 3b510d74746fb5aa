using AssemblyCSharp.Tests.Profiles;
using UnityEngine;
using Xunit;

namespace AssemblyCSharp.Tests.Meta
{
	/// <summary>
	/// The intro test scene: its manager and the slides' end-of-animation forwarding.
	/// </summary>
	public class IntroTests : EngineTest
	{
		private static Animator View(Transform parent, string name, bool active)
		{
			GameObject view = new GameObject(name);
			view.transform.parent = parent;
			view.AddComponent<ActorViewController>();
			Animator animator = view.AddComponent<Animator>();
			view.SetActive(active);
			return animator;
		}

		/// <summary>
		/// The manager plays "Intro" on the active views under its placeholder, not on the others;
		/// a slide clip's end reaches the slide's callback through the tester.
		/// </summary>
		[Fact]
		public void TheIntroScenePlaysIntroOnItsActiveViewsAndSlidesEndThroughTheTester()
		{
			GameObject placeholder = new GameObject("UnitsPlaceholder");
			Animator shown = View(placeholder.transform, "Samurai", true);
			Animator hidden = View(placeholder.transform, "Archer", false);
			GameObject scene = new GameObject("IntroTest");
			scene.SetActive(false);
			scene.AddComponent<IntroTestManager>().UnitsPlaceholder = placeholder.transform;
			scene.SetActive(true);
			EngineHost.Frame();

			Assert.True(shown.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
			Assert.False(hidden.GetCurrentAnimatorStateInfo(0).IsName("Intro"));

			GameObject slides = new GameObject("Slides");
			IntroSlidesBack back = slides.AddComponent<IntroSlidesBack>();
			back.slidePlayer = slides.AddComponent<Animator>();
			IntroSlideEndAnimTester tester = slides.AddComponent<IntroSlideEndAnimTester>();
			tester.slidesController = back;
			int ended = 0;
			back.ShowSlide(3, () => ended++);
			Assert.True(back.slidePlayer.GetCurrentAnimatorStateInfo(0).IsName("slide03"));
			slides.SendMessage("OnAnimationEnd");
			Assert.Equal(1, ended);
		}
	}
}
