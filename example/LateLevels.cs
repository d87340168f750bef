// The objects of levels 13 to 18 in the play scene, put in through PlayScene's level hooks: the level prefab's own
// scripts and the triggers, props and set-pieces its roads hold (blank art), as the level prefabs hold them.
using UnityEngine;

namespace RunawayBaby
{
	public static class LateLevels
	{
		public static void Register()
		{
			PlayScene.levelHooks["late"] = Hook;
			PlayScene.levelHookLevels["late"] = new[] { 13, 14, 15, 16, 17, 18 };
		}

		static void Hook(levelSettings level, commandCenter cc)
		{
			switch (level.levelNum)
			{
				case 16: Chn(level); break;
			}
		}

		/// <summary>The level's start road (a road of its own, built once per world), holding what <paramref name="fill"/> puts on it.</summary>
		static road StartRoad(levelSettings level, string name, System.Action<road> fill)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			if (go.transform.Find("setPieces") == null)
			{
				Host.Obj("setPieces", go.transform);
				fill(r);
			}
			level.roadFixed[1] = go;
			return r;
		}

		/// <summary>A trigger box across the road at z, this long (z) and wide (x).</summary>
		static GameObject Trigger(string name, road r, float z, float length = 1f, float width = 12f)
		{
			GameObject go = Host.Obj(name, r.transform, new Vector3(0f, 1f, z));
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(width, 4f, length);
			return go;
		}

		// 16 WALLED-IN: snow dust and trail from the start, the camera going very high, narrow parts with other turn limits.
		static void Chn(levelSettings level)
		{
			level.gameObject.AddComponent<level_chn>().snowPuff = Host.Obj("snowPuff", level.transform).AddComponent<ParticleEmitter>();
			StartRoad(level, "road_00_start_chn", r =>
			{
				Trigger("chn_changeCameraTrigger", r, 10f).AddComponent<chn_changeCameraTrigger>().roadScript = r;
				Trigger("chi_turnLimit", r, 25f, 6f).AddComponent<chi_turnLimit>().roadScript = r;
				turnLimitChangeTrigger t = Trigger("turnLimitChangeTrigger", r, 45f, 6f).AddComponent<turnLimitChangeTrigger>();
				t.roadScript = r;
				t.newTurnLimit = 50;
				GameObject target = Host.Obj("chn_lookPathTarget", r.transform, new Vector3(4f, 0f, 50f));
				target.AddComponent<MeshRenderer>();
				target.AddComponent<chn_lookPathTarget>().roadScript = r;
			});
		}
	}
}
