/*
 * Parses a JSON envelope whose json field itself holds JSON text, decodes that inner text into
 * jsonData, and keeps signature exactly as received.
 */
using UnityEngine;

namespace MelsaVo
{
	public class PayloadData
	{
		public string signature;
		public string json;
		public JsonData jsonData;

		public static PayloadData FromJson (string json)
		{
			PayloadData temp = JsonUtility.FromJson<PayloadData> (json);
			temp.jsonData = JsonUtility.FromJson<JsonData> (temp.json);
			return temp;
		}
	}
}
