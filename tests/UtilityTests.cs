/*
 * Exercises UtilityFunctions both on a live scene and on plain numbers: object and component
 * finders, layer and active-state changes, tolerance comparisons and the in-game scene check.
 */
using UnityEngine;
using Xunit;

public class UtilityTests : EngineTest
{
	[Fact]
	public void FindersComponentsAndLayersWorkOnAScene()
	{
		GameObject parent = UtilityFunctions.ForceGameObject("Parent");
		// On the second call, ForceGameObject returns the existing object with that name instead
		// of making another.
		Assert.Same(parent, UtilityFunctions.ForceGameObject("Parent"));
		GameObject child = new GameObject("Child");
		child.transform.parent = parent.transform;
		Assert.Same(child.transform, UtilityFunctions.SecureTransformFind("Child", parent.transform));

		UtilityFunctions.SetLayerRecursively(parent, 9);
		Assert.Equal(9, child.layer);

		UILabel label = UtilityFunctions.ForceComponent<UILabel>(child);
		Assert.Same(label, UtilityFunctions.ForceComponent<UILabel>(child));
		// ForceSafeComponent still adds the missing UISprite but logs that it expected one.
		Assert.NotNull(UtilityFunctions.ForceSafeComponent<UISprite>(child));
		Assert.Contains(Debug.Messages, delegate(string m) { return m.Contains("Expected to find component of type UISprite"); });

		UtilityFunctions.ChangeActiveState(parent, false);
		// A child under a deactivated parent is not found, and the miss is logged.
		Assert.Null(UtilityFunctions.SecureGameObjectFind("Child"));
		Assert.Contains(Debug.Messages, delegate(string m) { return m.Contains("The Gameobject: Child was not found"); });
		Assert.Null(UtilityFunctions.SecureTransformFind("Missing", parent.transform));
	}

	[Fact]
	public void RoughEqualityAndRotationWindows()
	{
		// The default tolerance lies between 1.4 and 1.5: 1 against 2.4 passes, and 1 against 2.5
		// fails.
		Assert.True(UtilityFunctions.RoughlyEqual(1f, 2.4f));
		Assert.False(UtilityFunctions.RoughlyEqual(1f, 2.5f));
		Assert.True(UtilityFunctions.RoughlyEqual(Vector3.zero, new Vector3(0, 5, 9), 1.5f, 1));
		Assert.False(UtilityFunctions.RoughlyEqual(Vector3.zero, new Vector3(0, 5, 9), 1.5f, 2));

		// Angles compare across the wrap: 10 and 330 are 40 apart and pass, while 10 and 320 are
		// 50 apart and fail. Likewise, 350 and 20 are 30 apart, and 350 and 40 are 50 apart.
		Assert.True(UtilityFunctions.RoughlyEqualRotation(10f, 330f));
		Assert.False(UtilityFunctions.RoughlyEqualRotation(10f, 320f));
		Assert.True(UtilityFunctions.RoughlyEqualRotation(350f, 20f));
		Assert.False(UtilityFunctions.RoughlyEqualRotation(350f, 40f));
		Assert.True(UtilityFunctions.RoughlyEqualRotations(new Vector3(0, 10, 0), new Vector3(180, 330, 0), 45f, false, true, true));
		Assert.False(UtilityFunctions.RoughlyEqualRotations(new Vector3(0, 10, 0), new Vector3(180, 330, 0)));
	}

	[Fact]
	public void OnlyTheGameLevelCountsAsInGame()
	{
		DeclareScenes();
		World.LoadScene(4);
		Assert.True(UtilityFunctions.IsInGame());
		World.LoadScene(5);
		Assert.False(UtilityFunctions.IsInGame());
	}
}
