using System.Collections.Generic;
using System.Reflection;

namespace MelsaVo
{
	public class PersistentItemsController
	{
		/// <summary>
		/// Converts the object to list of persistent items.
		/// </summary>
		/// <returns>The object to persistent items.</returns>
		/// <param name="value">Value.</param>
		public static List<PersistentItem> ConvertObjectToPersistentItems (object value)
		{
			List<PersistentItem> tempPersistentItems = new List<PersistentItem> ();
			FieldInfo[] fields = value.GetType ().GetFields (BindingFlags.NonPublic | BindingFlags.Instance);
			for (int i = 0; i < fields.Length; i++) {
				tempPersistentItems.Add (new PersistentItem (fields [i].Name, fields [i].GetValue (value)));
			}
			return tempPersistentItems;
		}

		/// <summary>
		/// Converts the persistent items to object.
		/// </summary>
		/// <returns>The persistent items to object.</returns>
		/// <param name="persistenItems">Persisten items.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T ConvertPersistentItemsToObject<T> (List<PersistentItem> persistenItems)
		{
			T tempObject = (T)System.Activator.CreateInstance (typeof(T));
			System.Type tempType = tempObject.GetType ();

			for (int i = 0; i < persistenItems.Count; i++) {
				tempType.GetField ((string)persistenItems [i].Key, 
					BindingFlags.NonPublic | BindingFlags.Instance)
					.SetValue (tempObject, persistenItems [i].Value);
			}
			return tempObject;
		}
	}
}
