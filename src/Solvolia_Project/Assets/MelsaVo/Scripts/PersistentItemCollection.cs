/*
 * Wraps a list of PersistentItem entries; both constructors give the collection a list of its own.
 */
using System;
using System.Collections.Generic;

namespace MelsaVo
{
	[Serializable]
	public class PersistentItemCollection
	{
		private List<PersistentItem> persistentItems;

		public List<PersistentItem> PersistentItems {
			get { return persistentItems; }
			set { this.persistentItems = value; }
		}

		public PersistentItemCollection ()
		{
			PersistentItems = new List<PersistentItem> ();
		}

		/// <summary>
		/// Copies the references into a new list, so later changes to the argument list do not
		/// affect this collection, though the items themselves are shared.
		/// </summary>
		public PersistentItemCollection (List<PersistentItem> persistentItems)
		{
			PersistentItems = new List<PersistentItem> ();
			for (int i = 0; i < persistentItems.Count; i++) {
				PersistentItems.Add (persistentItems [i]);
			}
		}
	}
}
