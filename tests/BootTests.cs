/*
 * Boots the game through GameHost.Setup and runs three seconds of frames. It checks that the menu
 * state shows only ViewMenu and that the demo vehicle covers over ten units in the next second. It
 * also checks that nothing logged a warning or error or threw.
 */
using UnityEngine;
using Xunit;

public class BootTests : TestWorld
{
	[Fact]
	public void TheGameBootsThroughUDRunnerIntoTheMenuWithTheDemoRunning()
	{
		GameHost.Setup();
		StandIn.Run(3f);

		var session = GameHost.session;
		Assert.IsType<StateMenu>(session.currentState);
		Assert.Equal(new View[] { session.viewManager.GetView<ViewMenu>() }, session.viewManager.GetShowingViews());

		// The demo vehicle drives along the road behind the menu.
		Vector3 before = session.gameRoot.currentPlayer.transform.position;
		StandIn.Run(1f);
		Assert.True(Vector3.Distance(before, session.gameRoot.currentPlayer.transform.position) > 10f);

		Assert.DoesNotContain("[warning]", output);
		Assert.DoesNotContain("[error]", output);
		Assert.Equal(0, StandIn.exceptionCount);
	}
}
