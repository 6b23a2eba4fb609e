/*
 * Checks that TileIndex compares by value. Equal coordinates find the same dictionary entry and
 * swapped ones do not. == and != follow the coordinates, and a comparison with null is true only
 * when both sides are null.
 */
using System.Collections.Generic;
using Xunit;

namespace City2.Tests
{
	public class TileIndexTests
	{
		[Fact]
		public void EqualIndicesAreOneKeyAndNullIsOnlyNull()
		{
			Dictionary<TileIndex, string> tiles = new Dictionary<TileIndex, string>();
			tiles[new TileIndex(2, 3)] = "road";
			Assert.Equal("road", tiles[new TileIndex(2, 3)]);
			Assert.False(tiles.ContainsKey(new TileIndex(3, 2)));

			TileIndex index = new TileIndex(2, 3);
			TileIndex none = null;
			Assert.True(index == new TileIndex(2, 3));
			Assert.False(index != new TileIndex(2, 3));
			Assert.True(index != new TileIndex(2, 4));
			Assert.False(index == null);
			Assert.True(none == null);
			Assert.False(index.Equals(null));
		}
	}
}
