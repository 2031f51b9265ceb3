/*
 * Tests the collection helpers: UDDeck and ListDeck for drawing, HelloList for ordered storage,
 * and HelloQueryItem chains with their QueryItemPool. It also tests ManagedPool, which matches
 * visuals to data, and Pool, which holds keyed instances. Expected values come from tracing each
 * sequence of calls, and the log checks cover empty, unknown and repeated input.
 */
using System.Collections.Generic;
using Hello.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// The decks, lists and pools.
/// </summary>
public class CollectionTests : ComponentWorld
{
	/// <summary>
	/// Pooled test item: id records the creation order, and the pools' enter and exit callbacks
	/// flip inUse.
	/// </summary>
	class Crate
	{
		public int id;
		public bool inUse;
	}

	[Fact]
	public void UDDeckPullsFromTheFrontIntoTheHandAndDiscardsBackIntoTheDeck()
	{
		var deck = new UDDeck<string>(new[] { "a", "b", "c" });
		Assert.Equal("a", deck.Pull());
		Assert.Equal("b", deck.Pull());
		Assert.Equal("a", deck.firstInHand);
		Assert.Equal("b", deck.lastInHand);

		deck.Discard("a");
		// Discarding a put it back behind c, so the deck now yields c, then a, then nothing.
		Assert.Equal("c", deck.Pull());
		Assert.Equal("a", deck.Pull());
		Assert.Null(deck.Pull());
		Assert.Contains("[log] Pulling from empty deck, returning null", output);
		deck.Discard("z");
		Assert.Contains("[error] Trying to discard item not in hand", output);

		var numbers = new UDDeck<int>(new[] { 1, 2, 3, 4, 5, 6 });
		numbers.ShuffleDeck();
		var drawn = new List<int>();
		for (int i = 0; i < 6; i++)
		{
			drawn.Add(numbers.Pull());
		}
		Assert.NotEqual(new[] { 1, 2, 3, 4, 5, 6 }, drawn);
		// After sorting, the draws match the source, so the shuffle only reorders and keeps each
		// number once.
		drawn.Sort();
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, drawn);
	}

	[Fact]
	public void HelloListKeepsOrderWhileGrowingInsertingAndRemoving()
	{
		var list = new HelloList<int>();
		for (int i = 0; i < 40; i++)
		{
			list.Add(i);
		}
		list.Insert(0, 100);
		// Index 99 is past the end; the later Pop returning 200 shows the value was appended.
		list.Insert(99, 200);
		Assert.True(list.Remove(5));
		Assert.False(list.Remove(5));
		list.RemoveAt(0);
		// This index is out of range, so nothing is removed. The count goes 40 + 2 - 1 (Remove) -
		// 1 (RemoveAt 0) - 1 (Pop) = 39.
		list.RemoveAt(500);
		Assert.Equal(200, list.Pop());

		Assert.Equal(39, list.Count);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 6 }, new List<int>(list).GetRange(0, 6));
		Assert.Equal(5, list.IndexOf(6));
		Assert.Equal(new[] { true, false }, new[] { list.Contains(6), list.Contains(5) });

		list.Sort((a, b) => b.CompareTo(a));
		Assert.Equal(39, list[0]);
		int[] array = list.ToArray();
		Assert.Equal(39, array.Length);
		Assert.Equal(0, array[38]);

		list.Clear();
		Assert.Empty(list);
	}

	class Marble
	{
	}

	[Fact]
	public void HelloQueryItemChainsQueriesAndEveryStepGoesBackToThePool()
	{
		var numbers = new List<int> { 1, 2, 3, 4, 5, 6 };
		var result = new List<int>();
		// The evens 2, 4, 6 become 20, 40, 60, and GetRange(1, 2) keeps 40 and 60.
		HelloQueryItem<int>.Fetch(numbers).FindAll(p => p % 2 == 0).Map(p => p * 10).GetRange(1, 2).Write(result);
		Assert.Equal(new[] { 40, 60 }, result);

		Assert.Equal("1", HelloQueryItem<int>.Fetch(numbers).ConvertAll(p => p.ToString()).GetFirst());
		Assert.Equal(6, HelloQueryItem<int>.Fetch(numbers).GetLast());
		var picked = new List<int>();
		// Picking six of six gives every number once, which the sort then lines up with the
		// source.
		HelloQueryItem<int>.Fetch(numbers).GetRandom(6).WriteAdditive(picked);
		picked.Sort();
		Assert.Equal(numbers, picked);

		// The pool grows when it runs dry and takes back what is disposed, once.
		var first = HelloQueryItem<Marble>.Fetch<Marble>();
		Assert.Contains("[warning] Increasing pool size for Marble", output);
		first.Dispose();
		Assert.Same(first, QueryItemPool<Marble>.Fetch());
		// This Dispose returns the marble taken out above. The next one finds it already pooled
		// and logs an error.
		first.Dispose();
		first.Dispose();
		Assert.Contains("[error]  can't return item to pool. is already there", output);
		Assert.NotSame(QueryItemPool<Marble>.Fetch(), QueryItemPool<Marble>.Fetch());
	}

	[Fact]
	public void ListDeckDrawsWithoutRepeatsUntilTheDiscardsComeBack()
	{
		var deck = new ListDeck<string>(new List<string> { "a", "b", "c" });
		var drawn = new List<string> { deck.Draw(), deck.Draw(), deck.Draw() };
		drawn.Sort();
		Assert.Equal(new[] { "a", "b", "c" }, drawn);
		// Once all three are drawn, the deck refills from its discards, so the fourth draw repeats
		// one of them.
		Assert.Contains(deck.Draw(), drawn);

		var empty = new ListDeck<string>();
		Assert.Null(empty.Draw());
		empty.AddToDisposedDeck("x");
		Assert.Equal("x", empty.Draw());
	}

	[Fact]
	public void ManagedPoolKeepsOneVisualPerDataEntryAndReusesThem()
	{
		int allocated = 0;
		var entered = new List<Crate>();
		var pool = new ManagedPool<int, Crate>
		{
			allocateItem = () => new Crate { id = allocated++ },
			onEnter = p => { p.inUse = true; entered.Add(p); },
			onExit = p => p.inUse = false,
		};
		var shown = new Dictionary<int, int>();
		pool.onUpdate = (data, visual, index) => shown[index] = data * 100 + visual.id;

		pool.SetData(new[] { 1, 2, 3 });
		Assert.Equal(3, allocated);
		// shown[index] = data × 100 + crate id. Crates 0, 1 and 2 take data 1, 2 and 3, giving
		// 100, 201 and 302.
		Assert.Equal(new[] { 100, 201, 302 }, new[] { shown[0], shown[1], shown[2] });

		pool.SetData(new[] { 7 });
		// Only one data entry is left, so only the first crate stays in use.
		Assert.Equal(new[] { true, false, false }, entered.ConvertAll(p => p.inUse));
		pool.SetData(new[] { 8, 9 });
		Assert.Equal(3, allocated);
		// No new crates are made: crate 1 serves index 1 again, so 9 × 100 + 1 = 901.
		Assert.Equal(901, shown[1]);

		new ManagedPool<int, Crate>().ExpandPool(0);
		Assert.Contains("[error] ALL CALLBACKS MUST BE CONNECTED", output);
	}

	[Fact]
	public void PoolPreparesInstancesAndReusesTheLastReturnedPerTypeAndKey()
	{
		int created = 0;
		var pool = new Pool();
		var prefab = new Crate { id = -1 };
		pool.AddPrefab(prefab, "box", p => p.inUse = true, p => p.inUse = false, p => new Crate { id = created++ }, 2);
		Assert.Equal(2, created);
		Assert.Equal(2, pool.GetPoolCollection<Crate>("box").Available.Count);

		var taken = pool.GetOrCreate<Crate>("box");
		Assert.True(taken.inUse);
		// AddPrefab made crates 0 and 1, and the first take is id 1, the last one created.
		Assert.Equal(1, taken.id);
		pool.GetOrCreate<Crate>("box");
		// The two prepared crates are used up, so a new crate with id 2 is created.
		Assert.Equal(2, pool.GetOrCreate<Crate>("box").id);

		pool.Return(taken, "box");
		pool.Return<Crate>(null, "box");
		Assert.False(taken.inUse);
		Assert.Same(taken, pool.GetOrCreate<Crate>("box"));

		Assert.False(pool.HasPoolCollection<Crate>("barrel"));
		Assert.Null(pool.GetOrCreate<Crate>("barrel"));
		Assert.Contains("[error] No CreateFunction", output);
		// Collections are keyed by type as well as key, so no string collection exists under
		// "box".
		Assert.False(pool.HasPoolCollection<string>("box"));
	}
}
