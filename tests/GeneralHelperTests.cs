/*
 * Exercises assorted helper types on a ComponentWorld scene. Each test builds game objects through
 * Kit, runs frames with StandIn where the behaviour depends on Unity's update loop, and then
 * asserts on object state or on the captured log in output. The graph test sets the static
 * registration handler itself and clears it before asserting, so graphs made in other tests don't
 * report into its list.
 */
using System.Collections.Generic;
using Hello.Dependency;
using Hello.Graph;
using UnityEngine;
using Xunit;

/// <summary>
/// The general helpers: singletons, shift events, meshes, splines, entity paths, wrapping, components, icons,
/// graphs and dependency groups.
/// </summary>
public class GeneralHelperTests : ComponentWorld
{
	class Boss : MonoBehaviourSingleton<Boss>
	{
		/// <summary>
		/// Exposes self so the test can see which instance the singleton currently resolves to.
		/// </summary>
		public static Boss current { get { return self; } }
	}

	[Fact]
	public void MonoBehaviourSingletonFindsTheSceneInstanceAndLooksAgainOnceItIsGone()
	{
		// Before any Boss exists, the lookup yields null and doesn't create one.
		Assert.Null(Boss.current);
		var first = Kit.Make("First").AddComponent<Boss>();
		Assert.Same(first, Boss.current);

		var second = Kit.Make("Second").AddComponent<Boss>();
		// A second instance doesn't replace the one already found.
		Assert.Same(first, Boss.current);
		Object.Destroy(first.gameObject);
		// Unity destroys objects at the end of the frame, so a frame must pass before the lookup
		// can fall through to second.
		StandIn.Frame();
		Assert.Same(second, Boss.current);
	}

	/// <summary>Records the shift events it gets and uses them when told to.</summary>
	class Listener : MonoBehaviour
	{
		public bool use;
		public readonly List<string> heard = new List<string>();

		void OnShift(ShiftEvent<string> pEvent)
		{
			heard.Add(pEvent.origin.name + ":" + pEvent.data);
			if (use)
			{
				// Use marks the event handled, which stops ShiftUp from climbing any further.
				pEvent.Use();
			}
		}
	}

	[Fact]
	public void ShiftUpWalksToTheFirstParentThatUsesTheEventAndShiftSelfStaysPut()
	{
		var top = Kit.Make("Top").AddComponent<Listener>();
		var middle = Kit.Make("Middle", top.transform).AddComponent<Listener>();
		var leaf = Kit.Make("Leaf", middle.transform);
		middle.use = true;

		leaf.transform.ShiftUp("hit");
		// Leaf has no Listener, so middle is the first to hear the event; middle uses it, so top
		// never does.
		Assert.Equal(new[] { "Leaf:hit" }, middle.heard);
		Assert.Empty(top.heard);
		Assert.DoesNotContain("Unhandled shift.", output);

		middle.use = false;
		// With nobody using it, the event climbs to top and, once past the root, a warning is
		// logged.
		leaf.transform.ShiftUp("miss");
		Assert.Equal(new[] { "Leaf:miss" }, top.heard);
		Assert.Contains("[warning] Unhandled shift.", output);

		top.use = true;
		// ShiftSelf delivers only to middle's own object, even though top would now use the event.
		middle.transform.ShiftSelf("self");
		Assert.Equal(new[] { "Leaf:hit", "Leaf:miss", "Middle:self" }, middle.heard);
		Assert.Single(top.heard);
	}

	[Fact]
	public void DynamicMeshBuildsQuadsLinesAndPolygonsIntoTheMesh()
	{
		var mesh = new Mesh();
		var dynamicMesh = new DynamicMesh(mesh);
		var uv = new[] { Vector2.zero, Vector2.right, Vector2.up, Vector2.one };
		dynamicMesh.AddQuad(new Vector3(0, 0, 5), Vector3.up, Vector3.right, Vector3.forward, uv, 2f, Color.red);
		dynamicMesh.AddLine(Vector3.zero, new Vector3(0, 0, 10), Vector3.up, 4f);
		dynamicMesh.AddPolygon(3, new[] { Vector3.zero, Vector3.up, Vector3.right }, new Vector3[3], new Vector2[3], new Color[3], new[] { 0, 2, 1 });
		dynamicMesh.UpdateMesh();

		Assert.True(mesh.isDynamic);
		Assert.Equal(11, mesh.vertexCount);
		// Quad of size 2 centred at (0,0,5): its first corner is one unit back along both up and
		// right, giving (-1,-1,5).
		Assert.Equal(new Vector3(-1, -1, 5), mesh.vertices[0]);
		// The line's vertex 4 is its end point (0,0,10) moved half the width of 4 to the side.
		Assert.Equal(new Vector3(-2, 0, 10), mesh.vertices[4]);
		// Each quad adds two triangles over its four vertices, offset by its base index (0, then
		// 4). The polygon's indices 0,2,1 become 8,10,9 after its base of 8.
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7, 8, 10, 9 }, mesh.triangles);
		Assert.Equal(Color.red, mesh.colors[3]);

		// Clear empties both the wrapper's count and the Unity mesh it writes to.
		dynamicMesh.Clear();
		Assert.Equal(0, mesh.vertexCount);
		Assert.Equal(0, dynamicMesh.vertexCount);
	}

	/// <summary>A road chunk whose Path holds nodes at the given local points.</summary>
	static ChunkTerrain Chunk(Vector3 pPosition, float pYaw, params Vector3[] pNodes)
	{
		var chunk = Kit.Make("Chunk", pPosition);
		// The yaw is set before the path is built, so the nodes' local points come out rotated in
		// world space.
		chunk.transform.rotation = Quaternion.Euler(0, pYaw, 0);
		var path = Kit.Make("Path", chunk.transform);
		for (int i = 0; i < pNodes.Length; i++)
		{
			// Nodes are named Node_00, Node_01 and so on, in the order they were given.
			Kit.Make("Node_" + i.ToString("d2"), pNodes[i], path.transform);
		}
		return Kit.Add<ChunkTerrain>(chunk);
	}

	[Fact]
	public void ChunkSplineJoinsTheChunkPathsInWorldSpace()
	{
		var straight = Chunk(Vector3.zero, 0, Vector3.zero, new Vector3(0, 0, 10), new Vector3(0, 0, 20));
		var turn = Chunk(new Vector3(0, 0, 20), 90, Vector3.zero, new Vector3(0, 0, 10));

		var spline = new ChunkSpline(new[] { straight, turn });

		// The straight's end and the turn's start meet at (0,0,20) and count once: 3 + 2 - 1 = 4
		// points, for a length of 20 + 10 = 30.
		Assert.Equal(4, spline.path.points.Length);
		Assert.Equal(30f, spline.path.length, 3);
		// 25 is 5 units into the turn, which is yawed 90°, so its local +z runs along world +x and
		// lands at (5,0,20).
		Assert.Equal(0f, Vector3.Distance(new Vector3(5, 0, 20), spline.path.GetPosition(25f)), 3);
	}

	[Fact]
	public void EntityIDSubsetsGivesResourcePathsAndSkipsUnknownIDs()
	{
		// None has no resource path, so it is dropped with an error, and the other two keep their
		// order.
		Assert.Equal(new[] { "Vehicles/Truck", "Pickups/CoinPickup" }, EntityIDSubsets.GetResourcePaths(new[] { EntityID.Truck, EntityID.None, EntityID.CoinPickup }));
		Assert.Equal(new[] { "Traffic/OnRoadVehicle01" }, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.obstacleIDs));
		Assert.Contains("[error] Couldn't get resource path for None", output);
	}

	[Fact]
	public void WrapMapsNumbersIntoTheirRange()
	{
		// Wrapping into [min, max): 7 becomes 2, -3 becomes 2, 5 (the max) becomes 0, and 9 in the
		// 6-wide range [-1, 5) becomes 3.
		Assert.Equal(new[] { 2, 2, 0, 3 }, new[] { 7.Wrap(0, 5), (-3).Wrap(0, 5), 5.Wrap(0, 5), 9.Wrap(-1, 5) });
		// 7.5 becomes 2.5, -10 becomes 350, and 190 in [-180, 180) becomes -170.
		Assert.Equal(new[] { 2.5f, 350f, -170f }, new[] { 7.5f.Wrap(0f, 5f), (-10f).Wrap(0f, 360f), 190f.Wrap(-180f, 180f) });
	}

	[Fact]
	public void GetOrAddComponentAddsOnlyWhatIsMissing()
	{
		var go = Kit.Make("Thing");
		// The second call returns the Light the first call added.
		Assert.Same(go.GetOrAddComponent<Light>(), go.GetOrAddComponent<Light>());
		Assert.Single(go.GetComponents<Light>());
	}

	[Fact]
	public void IconDefinitionSetsTheSpriteFromItsCollection()
	{
		var faces = tk2dSpriteCollectionData.Create("Faces", "happy", "sad", "angry");
		var sprite = Kit.Make("Face").AddComponent<tk2dSprite>();

		new IconDefinition { collection = faces, spriteDefinitionID = faces.GetSpriteIdByName("sad") }.ApplyTo(sprite);

		Assert.Equal("sad", sprite.spriteName);
		Assert.Same(faces, sprite.Collection);
	}

	[Fact]
	public void GraphDataTellsTheRegistrationHandlerBeforeEachPush()
	{
		var seen = new List<int>();
		// The handler is static. It records the data count it sees, which is 0 and then 1, so it
		// runs before each point is added.
		GraphData.GraphStreamRegistrationHandler = p => seen.Add(p.data.Count);
		var graph = new GraphData();
		graph.Push(new Vector2(0, 1));
		graph.Push(new Vector2(1, 3));
		// Cleared before the asserts, so a failing assert can't leave it set for other tests.
		GraphData.GraphStreamRegistrationHandler = null;
		Assert.Equal(new[] { 0, 1 }, seen);
		Assert.Equal(new Vector2(1, 3), graph.data[1]);
	}

	[Fact]
	public void DependencyGroupLoadsEveryMemberAndIsLoadedWhenAllAre()
	{
		var loaded = new bool[2];
		var members = new IDependency[2];
		for (int i = 0; i < 2; i++)
		{
			int index = i;
			// Member 0's load sets its flag to true, but member 1's load sets its flag to false,
			// so only the outside change below can complete the group.
			members[i] = new Dependency<int> { IsLoaded = () => loaded[index], LoadFunc = () => loaded[index] = index == 0 };
		}
		var group = new DependencyGroup(members);
		Assert.False(group.isLoaded);

		group.Load();
		// Loading has run, but the group stays unloaded while member 1 is not loaded.
		Assert.False(group.isLoaded);
		loaded[1] = true;
		Assert.True(group.isLoaded);
		// A group without a list is loaded, and loading it does nothing.
		var empty = new DependencyGroup(null);
		empty.Load();
		Assert.True(empty.isLoaded);
	}
}
