// Stand-in for the road position system plug-in: ranks the car tagged "Player" among the cars tagged
// "AI" by progress along the road points (index of the nearest segment + fraction along it).
using UnityEngine;

namespace Area730.PositionSystem {
	public class RoadPositionSystem : MonoBehaviour {
		public Transform[] points;

		// 1 = first; a tie goes to the player.
		public int GetPlayerPosition() {
			float mine = Progress(GameObject.FindGameObjectWithTag("Player").transform.position);
			int place = 1;
			foreach (GameObject ai in GameObject.FindGameObjectsWithTag("AI"))
				if (Progress(ai.transform.position) > mine) place++;
			return place;
		}

		float Progress(Vector3 p) {
			float best = float.MaxValue, progress = 0;
			for (int i = 0; i + 1 < points.Length; i++) {
				Vector3 a = points[i].position, b = points[i + 1].position;
				float sx = b.x - a.x, sy = b.y - a.y, sz = b.z - a.z, len2 = sx * sx + sy * sy + sz * sz;
				float f = len2 > 0 ? Mathf.Clamp01(((p.x - a.x) * sx + (p.y - a.y) * sy + (p.z - a.z) * sz) / len2) : 0;
				float ex = a.x + sx * f - p.x, ey = a.y + sy * f - p.y, ez = a.z + sz * f - p.z, d = ex * ex + ey * ey + ez * ez;
				if (d < best) { best = d; progress = i + f; }
			}
			return progress;
		}
	}
}
