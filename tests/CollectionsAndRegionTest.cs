/*
 * Checks a set of small utilities: inclusive integer regions, a dictionary that stores its keys in
 * normalized form, an equality comparer built from accessor functions, the ObjectUtils equality
 * and hash helpers, CollectionUtils lookup and union, and an AddRange extension on
 * ObservableCollection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xunit;
using Zendera.Common.Util.Collections;
using Zendera.Common.Util.Extensions;
using Zendera.Common.Util.Region;
using Zendera.Common.Util.Runtime;

namespace Zendera.Tests {
    public class CollectionsAndRegionTest {
        [Fact]
        public void RegionsAreInclusiveOverlapAndTouch() {
            // Region ends are inclusive, so 3..5 has length 3 and contains 5 but not 6. Regions
            // overlap when they share a position (5..9 shares 5) and are adjacent when one starts
            // right after the other ends (6..8 follows 5). Both properties are checked in each
            // direction.
            var region = new SimpleRegion(3, 5);

            Assert.Equal(3, region.Length);
            Assert.True(region.ContainsPosition(3) && region.ContainsPosition(5) && !region.ContainsPosition(6));
            Assert.True(region.Overlaps(new SimpleRegion(5, 9)) && new SimpleRegion(5, 9).Overlaps(region));
            Assert.False(region.Overlaps(new SimpleRegion(6, 8)));
            Assert.True(region.IsAdjacent(new SimpleRegion(6, 8)) && new SimpleRegion(6, 8).IsAdjacent(region));
            Assert.False(region.IsAdjacent(new SimpleRegion(7, 8)));
            // An end before the start gives an empty region of length 0 rather than a negative
            // length. A Region built without an origin gets UNKNOWN_ORIGIN.
            Assert.True(new SimpleRegion(5, 4).IsEmpty());
            Assert.Equal(0, new SimpleRegion(5, 4).Length);
            Assert.Equal(Region.UNKNOWN_ORIGIN, new Region(1, 2).Origin);
            Assert.Equal("file.cs", new Region(1, 2, "file.cs").Origin);
        }

        [Fact]
        public void NormalizedDictionarySharesEntriesOfKeysThatNormalizeAlike() {
            // Every key passes through the lower-casing function before it is stored or looked up.
            // So Keys shows "key", adding "KEY" throws as a duplicate, and the pair-based Contains
            // and Remove also require the value to match.
            var dictionary = new NormalizedDictionary<string, int>(key => key.ToLower()) { ["Key"] = 1 };

            Assert.Equal(1, dictionary["KEY"]);
            Assert.True(dictionary.ContainsKey("kEy"));
            Assert.Equal(new[] { "key" }, dictionary.Keys);
            Assert.Throws<System.ArgumentException>(() => dictionary.Add("KEY", 2));
            Assert.True(dictionary.Contains(new KeyValuePair<string, int>("KEY", 1)));
            Assert.False(dictionary.Contains(new KeyValuePair<string, int>("KEY", 2)));
            Assert.True(dictionary.TryGetValue("KEY", out int value) && value == 1);
            Assert.True(dictionary.Remove(new KeyValuePair<string, int>("KEY", 1)));
            Assert.Empty(dictionary);
        }

        private class Person {
            public string Name;
            public int Age;
        }

        [Fact]
        public void AccessorComparerComparesTheAccessorValues() {
            // The comparer compares Name and Age, so a person equal in both is found in the set
            // and one differing only in Age is not. A null on the left compares unequal to a
            // person.
            var comparer = new AccessorComparer<Person>(p => p.Name, p => p.Age);
            var set = new HashSet<Person>(comparer) { new Person { Name = "a", Age = 1 } };

            Assert.Contains(new Person { Name = "a", Age = 1 }, set);
            Assert.DoesNotContain(new Person { Name = "a", Age = 2 }, set);
            Assert.False(comparer.Equals(null, new Person()));
            // ObjectUtils.Equals gives false for objects of different types, and for two distinct
            // Person instances when no accessors are given. GetHashCode returns 1 with no
            // arguments, 31 for a single null element and 0 for a null array.
            Assert.False(ObjectUtils.Equals(new Person(), "text", p => p.Name));
            Assert.False(ObjectUtils.Equals(new Person(), new Person()));
            Assert.Equal((1, 31, 0), (ObjectUtils.GetHashCode(), ObjectUtils.GetHashCode((object)null), ObjectUtils.GetHashCode(null)));
        }

        [Fact]
        public void CollectionUtilsAndObservableAddRange() {
            var dictionary = new Dictionary<string, int> { ["zero"] = 0 };
            // GetOrDefault returns a stored 0 instead of the default, and gives the default 7 only
            // for a missing key. Union keeps first occurrences in order, dropping the repeated 2,
            // and accepts a null first argument.
            Assert.Equal(0, CollectionUtils.GetOrDefault(dictionary, "zero", 7));
            Assert.Equal(7, CollectionUtils.GetOrDefault(dictionary, "other", 7));
            Assert.Equal(new[] { 1, 2, 3 }, CollectionUtils.Union(new[] { 1, 2 }, new[] { 2, 3 }));
            Assert.Equal(new[] { 1 }, CollectionUtils.Union(null, new[] { 1 }));

            var collection = new ObservableCollection<int>();
            var changes = new List<NotifyCollectionChangedAction>();
            collection.CollectionChanged += (sender, e) => changes.Add(e.Action);
            collection.AddRange(new[] { 4, 5 });

            Assert.Equal(new[] { 4, 5 }, collection);
            // Adding two items with AddRange raises two change notifications here.
            Assert.Equal(2, changes.Count);
        }
    }
}
