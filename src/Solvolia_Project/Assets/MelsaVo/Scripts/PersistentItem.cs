/*
 * Holds one untyped key/value pair; PersistentItemsController uses the key as a private field name
 * and the value as that field's content.
 */
using System;

namespace MelsaVo
{
	[Serializable]
	public class PersistentItem
	{
		private object key;
		private object value;

		public object Key {
			get { return key; }
			set { this.key = value; }
		}

		public object Value {
			get { return value; }
			set { this.value = value; }
		}

		public PersistentItem ()
		{

		}
		
		public PersistentItem (object key, object value)
		{
			Key = key;
			Value = value;
		}
	}
}
