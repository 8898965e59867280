/*
 * Applies a progress value to a set of objects. It either moves each object between paired start
 * and finish positions, or switches all of them on or off once progress reaches a threshold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
	[Serializable]
	public class ProgressRuler
	{
		[Space(5f)]
		[SerializeField]
		private ProgressTypes type;
		[Space(5f)]
		[SerializeField]
		private float responseValues;
		[Space(5f)]
		[SerializeField]
		private List<Vector3> startPositions;
		[Space(5f)]
		[SerializeField]
		private List<Vector3> finishPositions;
		[Space(5f)]
		[SerializeField]
		private List<GameObject> influenceObjects;

		public ProgressTypes Type {
			get { return type; }
			set { this.type = value; }
		}

		public float ResponseValues {
			get { return responseValues; }
			set { this.responseValues = value; }
		}

		public List<Vector3> StartPositions {
			get { return startPositions; }
			set { this.startPositions = value; }
		}

		public List<Vector3> FinishPositions {
			get { return finishPositions; }
			set { this.finishPositions = value;  }
		}

		public List<GameObject> InfluenceObjects {
			get { return influenceObjects; }
			set { this.influenceObjects = value; }
		}

		public void Initalize (float progressValue)
		{
			if (Type == ProgressTypes.Move) {
				for (int i = 0; i < InfluenceObjects.Count; i++) {
					// InfluenceObjects, StartPositions and FinishPositions are matched by index,
					// and Lerp clamps progress to 0..1. For example, start (0,0,0), finish
					// (10,0,0) and progress 0.25 give (2.5,0,0).
					InfluenceObjects [i].transform.localPosition = Vector3.Lerp (StartPositions [i], FinishPositions [i], progressValue);
				}
			} else if (Type == ProgressTypes.Show) {
				// The threshold is inclusive and one-way: progress 0.5 with ResponseValues 0.5
				// activates the objects, but a lower value later does not switch them back.
				if (progressValue >= ResponseValues) {
					for (int i = 0; i < InfluenceObjects.Count; i++) {
						InfluenceObjects [i].SetActive (true);
					}
				}
			} else if (Type == ProgressTypes.Hide) {
				if (progressValue >= ResponseValues) {
					for (int i = 0; i < InfluenceObjects.Count; i++) {
						InfluenceObjects [i].SetActive (false);
					}
				}
			}
		}
	}
}
