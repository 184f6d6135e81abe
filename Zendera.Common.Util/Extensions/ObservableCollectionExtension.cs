using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Zendera.Common.Util.Extensions {
	/// <summary>
	/// Extensions for <see cref="ObservableCollection$1" /> to extend the functionality of the collection.
	/// </summary>
	public static class ObservableCollectionExtension {

		/// <summary>
		/// Adds multiple items at once to the <see cref="ObservableCollection$1" />.
		/// </summary>
		/// <typeparam name="T">The type of the items</typeparam>
		/// <param name="collection">The <see cref="ObservableCollection$1" /> where the items should be added</param>
		/// <param name="items">The items which should be added</param>
		public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items) {
			// Each item raises its own change notification; an empty sequence adds nothing.
			foreach (var item in items) {
				collection.Add(item);
			}
		}
	}
}
