// Traffic and people on the levels whose code places them, put into the play scene through PlayScene's level hooks
// beside the levels' own set pieces, built once per world: cars and bikers where roadManager.RelocateMovingObj has a case
// (levels 2, 3, 4, 6, 9, 11), the roundabouts specialCarPath knows (2, 11), beach people (3), walkers (6; level 4's are
// LevelObstacles'), crossing cars (6), scared people and the cars level 7's explosions throw (RelocatePeopleObjs,
// RelocateCrossingObjs, dia_animation), level 3's river and dirt-road wall (wallDetector), level 18's police
// (end_spawnPolice) and press. Pool types: moving 0 car, 1 biker; people 0 walker, 1 beach person, 2 scared person;
// crossing 0 crossing car, 1 abandoned car; misc 16 policeman, 18 police car with policemen (end_spawnPolice's own).
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class TrafficLevels
	{
		public static void Register()
		{
			PlayScene.levelHooks["traffic"] = Hook;
			PlayScene.levelHookLevels["traffic"] = new[] { 2, 3, 4, 6, 7, 9, 11, 18 };
		}

		static void Hook(levelSettings ls, commandCenter cc)
		{
			switch (ls.levelNum)
			{
				case 2:
					Cars(ls, cc);
					Roads(ls, Road("road_00_dt_a", Traffic), Road("road_00_dt_roundabout", r => { Traffic(r); PlayJobs.Roundabout(r); }));
					break;
				case 3:
					Cars(ls, cc);
					cc.peoplePrefab[1] = LevelObstacles.Once("beachPerson", () => Host.Prefab(PlayJobs.BeachPerson("beachPerson")));
					ls.peopleTypeToUse = new[] { 1 };
					ls.peopleObjPoolAmount = 7;
					Roads(ls, Road("road_00_rs_beach", r => PlayJobs.Beach(r, new Vector2(-4, 8), new Vector2(4, 14), new Vector2(-4, 20),
						new Vector2(0, 30), new Vector2(4, 38), new Vector2(-4, 44), new Vector2(4, 50))), Road("road_00_rs_dirt", River), Road("road_00_rs_b", Traffic));
					break;
				case 4:
				case 9:
					// the level's own roads (LevelObstacles') carry the cars too
					Cars(ls, cc);
					for (int i = 1; i < ls.roads.Length; i++) if (ls.roads[i].name.StartsWith(ls.levelNum == 4 ? "road_00_res" : "road_00_a51")) Traffic(ls.roads[i].transform);
					break;
				case 6:
					Cars(ls, cc);
					cc.peoplePrefab[0] = LevelObstacles.Once("walker", () => Host.Prefab(PlayJobs.Person("walker")));
					ls.peopleTypeToUse = new[] { 0 };
					ls.peopleOffset = new[] { -5f, 5f };
					ls.peopleObjPoolAmount = 4;
					cc.crossingPrefab[0] = LevelObstacles.Once("crossingCar", () => Host.Prefab(PlayJobs.CrossingCar("crossingCar")));
					ls.crossingTypeToUse = new[] { 0 };
					ls.crossingObjPoolAmount = 2;
					// people walk up to path target 8: the roads are 90 m. A crossing car sets off 0-4 s after the cart (20 m/s) is past
					// z 10 (path target 2 next) and gains 5 m/s each second: waiting just off the road (x 9) at z 65 and 70, one that
					// sets off at once crosses in front of the cart, 1 s later it meets it, later it crosses behind or not at all
					Roads(ls, Road("road_00_bl_walk", r => { Traffic(r); r.GetComponent<road>().hasPeopleObjs = true; }, 90),
						Road("road_00_bl_crossing", r => { Traffic(r); PlayJobs.CrossingPoints(r, 9, 65); }, 90));
					break;
				case 7:
					cc.peoplePrefab[2] = LevelObstacles.Once("scaredPerson", () => Host.Prefab(PeopleJobs.ScaredPerson()));
					ls.peopleTypeToUse = new[] { 2 };
					ls.peopleOffset = new[] { 0f, 0f };
					ls.peopleObjPoolAmount = 4;
					cc.crossingPrefab[1] = LevelObstacles.Once("abandonedCar", () => Host.Prefab(PeopleJobs.AbandonedCar()));
					ls.crossingTypeToUse = new[] { 1 };
					ls.crossingObjPoolAmount = 2;
					// beside the level's set-piece roads, a longer one where people stand and cars are left by the road
					if (ls.roads.Length == 3 && ls.roads[1].name.StartsWith("road_00_dia"))
						ls.roads = new[] { ls.roads[0], ls.roads[1], ls.roads[2], LevelObstacles.Once("diaPeopleRoad", () =>
						{
							GameObject go = LevelObstacles.DiaRoad("road_00_dia_people", true, 90);
							// its explosion goes off past the cars left by the road (crossing points at z 45 and 50) and throws them
							go.transform.Find("diaRoadTrigger").localPosition = new Vector3(0, 1.1f, 60);
							go.GetComponent<road>().hasPeopleObjs = true;
							PlayJobs.CrossingPoints(go.transform);
							// the ground beside the road that the cars are left on
							Host.Obj("ground", go.transform, new Vector3(0, -0.5f, 45), 8).AddComponent<BoxCollider>().size = new Vector3(60, 1, 90);
							return go;
						}) };
					break;
				case 11:
					Cars(ls, cc);
					Roads(ls, Road("road_00_mtn_a", Traffic), Road("road_00_mtn_roundabout", r => { Traffic(r); PlayJobs.Roundabout(r); }));
					break;
				case 18:
					Police(ls, cc);
					break;
			}
		}

		/// <summary>The cars and bikers of the moving-object pool, in a lane each way.</summary>
		static void Cars(levelSettings ls, commandCenter cc)
		{
			cc.movingObjPrefab[0] = LevelObstacles.Once("car", () => Host.Prefab(PlayJobs.Car("car")));
			cc.movingObjPrefab[1] = LevelObstacles.Once("biker", () => Host.Prefab(PlayJobs.Biker("biker")));
			ls.carTypeToUse = new[] { 0, 1 };
			ls.carOffset = new[] { 3f, -3f };
			ls.movingObjPoolAmount = 4;
			PlayJobs.DeadCarShadowProjector(cc);
		}

		/// <summary>The level's normal roads, while it holds the placeholder ones (not a test's own); they bring balloons as those did.</summary>
		static void Roads(levelSettings ls, params GameObject[] roads)
		{
			if (ls.roads[1].name != "road_00_a") return;
			foreach (GameObject r in roads) r.GetComponent<road>().hasPowerUps = true;
			GameObject[] all = new GameObject[roads.Length + 1];
			all[0] = ls.roads[0];
			Array.Copy(roads, 0, all, 1, roads.Length);
			ls.roads = all;
		}

		/// <summary>A level's own road (made once per world) with what <paramref name="fill"/> puts on it.</summary>
		static GameObject Road(string name, Action<Transform> fill, int length = PlayScene.RoadLength)
		{
			return LevelObstacles.Once(name, () =>
			{
				GameObject go = PlayScene.Road(name, 0, length);
				fill(go.transform);
				return go;
			});
		}

		static void Traffic(Transform r) { r.GetComponent<road>().hasMovingObj = true; }

		/// <summary>Level 3's dirt road by the river: no wall on the left, the river below it (layer 17); on the right an
		/// invisible wall (layer 25) that the cart must not touch.</summary>
		static void River(Transform r)
		{
			r.Find("wallLeft").gameObject.SetActive(false);
			BoxCollider water = Host.Obj("river", r, new Vector3(-11, -2, PlayScene.RoadLength / 2), 17).AddComponent<BoxCollider>();
			water.isTrigger = true;
			water.size = new Vector3(10, 2, PlayScene.RoadLength);
			BoxCollider wall = Host.Obj("invisibleWall", r, new Vector3(5.9f, 1, PlayScene.RoadLength / 2), 25).AddComponent<BoxCollider>();
			wall.isTrigger = true;
			wall.size = new Vector3(0.2f, 3, PlayScene.RoadLength);
		}

		/// <summary>Level 18's road home (the level's own start road): its end_spawnPolice puts a policeman on the path at z 25
		/// and a police car with two policemen on its roof at the left at z 36; two photographers stand beside the path.</summary>
		static void Police(levelSettings ls, commandCenter cc)
		{
			cc.miscPrefab[16] = LevelObstacles.Once("policeman", () => Host.Prefab(PeopleJobs.Policeman()));
			cc.miscPrefab[18] = LevelObstacles.Once("policecarWithPeople", () => Host.Prefab(PeopleJobs.PolicecarWithPeople()));
			PlayJobs.DeadCarShadowProjector(cc);
			GameObject r = PlayScene.Road("road_00_start_end");
			ls.roadFixed[1] = r;
			if (r.GetComponent<end_spawnPolice>() != null) return;
			end_spawnPolice sp = r.AddComponent<end_spawnPolice>();
			sp.policemanPoints = new[] { Host.Obj("policemanPoint", r.transform, new Vector3(0, 0, 25)).transform };
			sp.randomPolicemanPoints = new Transform[0];
			sp.policecarPoints = new Transform[0];
			Transform car = Host.Obj("policecarPoint", r.transform, new Vector3(-4, 0, 36)).transform;
			for (int i = 0; i < 2; i++) Host.Obj("roofPoint" + i, car, new Vector3(i - 0.5f, 1.6f, 0));
			sp.policemanOnCarPoints = new[] { car };
			PlayJobs.Photographer(r.transform, -2.5f, 30);
			PlayJobs.Photographer(r.transform, 2.5f, 33);
		}
	}
}
