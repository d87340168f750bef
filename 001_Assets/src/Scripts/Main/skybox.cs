/*
 * Keeps the sky and ground renderers centred on the main camera and changes their textures and
 * materials when the level changes. ChangeMaterial chooses, for each level number, a blend texture
 * plus the road blocks and block percentages over which to cross-fade. Levels with no blend, or a
 * cart already past the start block, skip the cross-fade. FixedUpdate waits until the cart reaches
 * blendStartRoadNum at blendStartPercent, puts the blend materials on the renderers, and drives
 * the shader's _Blend from the cart's progress. Once _Blend reaches 1, ToNormalMat installs the
 * final materials. ToggleUV activates one ground and one sky UV object and deactivates the
 * previous pair. Shared materials are edited directly, so every renderer using them changes
 * together.
 */
using UnityEngine;
using System;

public class skybox : MonoBehaviour
{
	public Renderer[] groundNormal;

	public Renderer[] groundChn;

	public Renderer[] groundForest;

	public Renderer[] skyNormal;

	public Renderer[] skyForest;

	public GameObject groundUVNormal;

	public GameObject groundUVChina;

	public GameObject goundUVForest;

	public GameObject skyUVNormal;

	public GameObject skyUVForest;

	private Transform cameraMain;

	private Transform myTransform;

	public shoppingCart shoppingCartScript;

	public Material normalMat;

	public Material blendMat;

	public Material skyNormalMat;

	public Material skyBlendMat;

	public Material blendMatForest;

	public Material skyBlendMatForest;

	public Texture a51_china;

	public Texture city;

	public Texture rock_forest;

	public Texture res;

	public Texture snow;

	public Texture black;

	public Texture[] skyboxTop;

	private int newLevel;

	private bool isBlendingMaterial;

	private float blendDuration = 1f;

	private float blendWeight;

	private int blendFinishRoadNum;

	private int blendStartRoadNum;

	private float blendStartPercent;

	private float blendEndPercent;

	private float blendRoadBlockTotal;

	private bool blendingStarted;

	private int toLevel;

	private GameObject lastGroundUV;

	private GameObject lastSkyUV;

	private void Awake()
	{
		cameraMain = Camera.main.transform;
		myTransform = transform;
		// Stores the reciprocal of blendDuration; with the value 1 it stays 1.
		blendDuration = 1f / blendDuration;
		if (Application.loadedLevelName != "map")
		{
			// Outside the "map" scene, gives a random yaw that is one of 8 multiples of 45
			// degrees.
			myTransform.Rotate(Vector3.up * UnityEngine.Random.Range(0, 8) * 45f);
		}
	}

	private void FixedUpdate()
	{
		// Follows the camera's position, so the sky stays around the viewer without inheriting its
		// rotation.
		myTransform.position = cameraMain.position;
		if (isBlendingMaterial)
		{
			if (!blendingStarted)
			{
				// Both tests must pass, so the percent threshold also applies when the cart is
				// already on a later block.
				if (shoppingCartScript.currentRoadBlockScript.roadBlock >= blendStartRoadNum && shoppingCartScript.percentOnRoadBlock >= blendStartPercent)
				{
					blendingStarted = true;
					// Turns the block span into the reciprocal of the distance actually blended:
					// the span minus the start offset minus the unused tail. For level 6, a span
					// of 1 with start 0.1 and end 0.3 gives 1/(1-0.1-0.7) = 5, so the blend
					// finishes 0.2 blocks after it starts.
					blendRoadBlockTotal = 1f / (blendRoadBlockTotal - blendStartPercent - (1f - blendEndPercent));
					// Level 5 uses two blend materials: forest renderers 1 and 3 take the standard
					// blend, and 0 and 2 take the forest blend.
					switch (newLevel)
					{
					case 5:
						groundForest[1].sharedMaterial = blendMat;
						skyForest[1].sharedMaterial = skyBlendMat;
						groundForest[3].sharedMaterial = blendMat;
						skyForest[3].sharedMaterial = skyBlendMat;
						groundForest[0].sharedMaterial = blendMatForest;
						skyForest[0].sharedMaterial = skyBlendMatForest;
						groundForest[2].sharedMaterial = blendMatForest;
						skyForest[2].sharedMaterial = skyBlendMatForest;
						ToggleUV(goundUVForest, skyUVForest);
						break;
					case 16:
						for (int i = 0; i < 4; i++)
						{
							groundChn[i].sharedMaterial = blendMat;
							skyNormal[i].sharedMaterial = skyBlendMat;
						}
						ToggleUV(groundUVChina, skyUVNormal);
						break;
					default:
						for (int i = 0; i < 4; i++)
						{
							groundNormal[i].sharedMaterial = blendMat;
							skyNormal[i].sharedMaterial = skyBlendMat;
						}
						ToggleUV(groundUVNormal, skyUVNormal);
						break;
					}
				}
			}
			else
			{
				// Measures progress in road blocks since the blend started. For the level 6
				// example, the cart on the start block at percent 0.2 gives 0.1, and times 5 that
				// is 0.5.
				blendWeight = (shoppingCartScript.currentRoadBlockScript.roadBlock - blendStartRoadNum) + shoppingCartScript.percentOnRoadBlock - blendStartPercent;
				blendWeight *= blendRoadBlockTotal;
				if (blendWeight < 1f)
				{
					blendMat.SetFloat("_Blend", blendWeight);
					skyBlendMat.SetFloat("_Blend", blendWeight);
					if (newLevel == 5)
					{
						blendMatForest.SetFloat("_Blend", blendWeight);
						skyBlendMatForest.SetFloat("_Blend", blendWeight);
					}
				}
				else
				{
					// At a weight of 1 or more, blending stops and the level's final materials are
					// installed.
					isBlendingMaterial = false;
					blendingStarted = false;
					ToNormalMat(newLevel, false);
				}
				// Levels 3 and 4 slide the UV objects through 11 units: level 3 moves from 0 up to
				// 11 as the weight grows, and level 4 moves from 11 down to 0.
				switch (newLevel)
				{
				case 3:
				{
					Vector3 uvPosition = Vector3.up * (blendWeight * 11f);
					groundUVNormal.transform.localPosition = uvPosition;
					skyUVNormal.transform.localPosition = uvPosition;
					break;
				}
				case 4:
				{
					Vector3 uvPosition = Vector3.up * ((1f - blendWeight) * 11f);
					groundUVNormal.transform.localPosition = uvPosition;
					skyUVNormal.transform.localPosition = uvPosition;
					break;
				}
				}
			}
		}
	}

	public void ChangeMaterial(int newLevelNum, int changeRoadBlockNum)
	{
		newLevel = newLevelNum;
		// With no current road block there is no progress to measure, so the final materials are
		// applied at once.
		if (shoppingCartScript.currentRoadBlockScript == null)
		{
			ToNormalMat(newLevel, false);
		}
		else if (!isBlendingMaterial)
		{
			// The defaults blend over the whole block, from the current normal textures in
			// _MainTex toward the level's _BlendTex.
			blendStartPercent = 0f;
			blendEndPercent = 1f;
			blendWeight = 0f;
			blendMat.SetTextureOffset("_MainTex", Vector2.zero);
			blendMat.SetTextureOffset("_BlendTex", Vector2.zero);
			skyBlendMat.SetTextureOffset("_MainTex", Vector2.zero);
			skyBlendMat.SetTextureOffset("_BlendTex", Vector2.zero);
			blendMat.SetFloat("_Blend", 0f);
			blendMat.SetTexture("_MainTex", normalMat.mainTexture);
			skyBlendMat.SetFloat("_Blend", 0f);
			skyBlendMat.SetTexture("_MainTex", skyNormalMat.mainTexture);
			switch (newLevelNum)
			{
			// A weight of 1 marks a level with no cross-fade.
			case 1:
			case 2:
			case 3:
				blendWeight = 1f;
				break;
			case 4:
				blendMat.SetTexture("_BlendTex", res);
				skyBlendMat.SetTexture("_BlendTex", res);
				blendStartRoadNum = changeRoadBlockNum + 1;
				blendFinishRoadNum = changeRoadBlockNum + 2;
				break;
			case 5:
				blendMatForest.SetFloat("_Blend", 0f);
				skyBlendMatForest.SetFloat("_Blend", 0f);
				blendMat.SetTextureOffset("_MainTex", new Vector2(0f, 0.25f));
				blendMatForest.SetTextureOffset("_MainTex", new Vector2(0f, 0.75f));
				skyBlendMatForest.SetTextureOffset("_MainTex", new Vector2(0f, 0.5f));
				// On road block 1 the forest level is applied at once instead of blending.
				if (shoppingCartScript.currentRoadBlockScript.roadBlock == 1)
				{
					blendWeight = 1f;
					ToNormalMat(newLevelNum, false);
				}
				else
				{
					blendStartRoadNum = shoppingCartScript.currentRoadBlockScript.roadBlock;
					blendFinishRoadNum = blendStartRoadNum + 1;
					blendMat.SetTexture("_BlendTex", rock_forest);
					skyBlendMat.SetTexture("_BlendTex", rock_forest);
				}
				break;
			case 6:
				blendMat.SetTexture("_BlendTex", city);
				skyBlendMat.SetTexture("_BlendTex", city);
				blendStartRoadNum = changeRoadBlockNum + 1;
				blendFinishRoadNum = changeRoadBlockNum + 2;
				blendStartPercent = 0.1f;
				blendEndPercent = 0.3f;
				break;
			case 7:
			case 8:
				blendWeight = 1f;
				break;
			case 9:
				blendStartRoadNum = changeRoadBlockNum;
				blendFinishRoadNum = changeRoadBlockNum + 1;
				blendMat.SetTexture("_BlendTex", a51_china);
				skyBlendMat.SetTexture("_BlendTex", res);
				break;
			case 10:
				blendStartRoadNum = changeRoadBlockNum + 1;
				blendFinishRoadNum = changeRoadBlockNum + 2;
				blendMat.SetTexture("_BlendTex", black);
				skyBlendMat.SetTexture("_BlendTex", black);
				break;
			case 11:
				// A negative offset makes the blend start before the block where the change
				// happens.
				blendStartRoadNum = changeRoadBlockNum - 3;
				blendFinishRoadNum = changeRoadBlockNum - 2;
				blendMat.SetTexture("_BlendTex", rock_forest);
				skyBlendMat.SetTexture("_BlendTex", res);
				break;
			case 12:
				blendWeight = 1f;
				break;
			case 13:
				blendStartRoadNum = changeRoadBlockNum;
				blendFinishRoadNum = changeRoadBlockNum + 1;
				blendStartPercent = 0.84f;
				blendEndPercent = 0.9f;
				blendMat.SetTexture("_MainTex", black);
				blendMat.SetTexture("_BlendTex", snow);
				skyBlendMat.SetTexture("_MainTex", black);
				skyBlendMat.SetTexture("_BlendTex", snow);
				break;
			case 14:
			case 15:
				blendWeight = 1f;
				break;
			case 16:
				blendStartRoadNum = changeRoadBlockNum - 1;
				blendFinishRoadNum = changeRoadBlockNum;
				blendMat.SetTextureOffset("_MainTex", new Vector2(0f, 0.75f));
				blendMat.SetTexture("_BlendTex", a51_china);
				skyBlendMat.SetTexture("_BlendTex", res);
				break;
			case 17:
				blendStartRoadNum = changeRoadBlockNum + 1;
				blendFinishRoadNum = changeRoadBlockNum + 2;
				blendMat.SetTexture("_BlendTex", black);
				skyBlendMat.SetTexture("_BlendTex", black);
				break;
			case 18:
				blendStartRoadNum = changeRoadBlockNum - 2;
				blendFinishRoadNum = changeRoadBlockNum - 1;
				blendMat.SetTexture("_BlendTex", city);
				skyBlendMat.SetTexture("_BlendTex", city);
				break;
			}
			// Without a blend, materials are switched here only when the cart is on road block 1;
			// otherwise this call switches nothing.
			if (blendWeight == 1f)
			{
				isBlendingMaterial = false;
				if (shoppingCartScript.currentRoadBlockScript.roadBlock == 1)
				{
					ToNormalMat(newLevelNum, false);
				}
			}
			else if (shoppingCartScript.currentRoadBlockScript.roadBlock > blendStartRoadNum)
			{
				isBlendingMaterial = false;
				blendingStarted = false;
				ToNormalMat(newLevel, false);
			}
			else
			{
				// Holds the block span for now; FixedUpdate replaces it with a reciprocal when
				// blending begins.
				blendRoadBlockTotal = blendFinishRoadNum - blendStartRoadNum;
				blendMat.SetFloat("_Blend", blendWeight);
				isBlendingMaterial = true;
				blendingStarted = false;
			}
		}
	}

	public void ToNormalMat(int newLevelNum, bool toBlackMat)
	{
		// With toBlackMat set, the normal materials turn black and the sky top takes skyboxTop[0],
		// while the renderers keep their current materials.
		if (toBlackMat)
		{
			normalMat.mainTexture = black;
			skyNormalMat.mainTexture = black;
			// Index 4 of skyNormal takes its texture from skyboxTop, separate from the four
			// renderers (0 to 3) that the loops below assign.
			skyNormal[4].material.mainTexture = skyboxTop[0];
		}
		else
		{
			switch (newLevelNum)
			{
			case 1:
			case 2:
				skyNormalMat.mainTexture = city;
				normalMat.mainTexture = city;
				break;
			case 3:
				skyNormalMat.mainTexture = city;
				normalMat.mainTexture = city;
				skyUVNormal.transform.localPosition = Vector3.up * 11f;
				groundUVNormal.transform.localPosition = Vector3.up * 11f;
				break;
			case 4:
				skyNormalMat.mainTexture = res;
				normalMat.mainTexture = res;
				skyUVNormal.transform.localPosition = Vector3.zero;
				groundUVNormal.transform.localPosition = Vector3.zero;
				break;
			case 5:
				skyNormalMat.mainTexture = rock_forest;
				normalMat.mainTexture = rock_forest;
				break;
			case 6:
			case 7:
			case 8:
				skyNormalMat.mainTexture = city;
				normalMat.mainTexture = city;
				break;
			case 9:
				skyNormalMat.mainTexture = res;
				normalMat.mainTexture = a51_china;
				break;
			case 11:
			case 12:
				skyNormalMat.mainTexture = res;
				normalMat.mainTexture = rock_forest;
				break;
			case 13:
			case 14:
			case 15:
				skyNormalMat.mainTexture = snow;
				normalMat.mainTexture = snow;
				break;
			case 16:
				skyNormalMat.mainTexture = res;
				normalMat.mainTexture = a51_china;
				break;
			case 18:
				skyNormalMat.mainTexture = city;
				normalMat.mainTexture = city;
				break;
			// Levels with no case of their own, such as 10 and 17, get black textures.
			default:
				skyNormalMat.mainTexture = black;
				normalMat.mainTexture = black;
				break;
			}
			// Assigns the materials to one renderer set: forest for level 5, the China ground for
			// level 16, and the normal set otherwise. Level 16 still uses the normal sky
			// renderers.
			switch (newLevelNum)
			{
			case 5:
				for (int i = 0; i < 4; i++)
				{
					groundForest[i].sharedMaterial = normalMat;
					skyForest[i].sharedMaterial = skyNormalMat;
				}
				ToggleUV(goundUVForest, skyUVForest);
				break;
			case 16:
				for (int j = 0; j < 4; j++)
				{
					groundChn[j].sharedMaterial = normalMat;
					skyNormal[j].sharedMaterial = skyNormalMat;
				}
				ToggleUV(groundUVChina, skyUVNormal);
				break;
			default:
				for (int i = 0; i < 4; i++)
				{
					groundNormal[i].sharedMaterial = normalMat;
					skyNormal[i].sharedMaterial = skyNormalMat;
				}
				ToggleUV(groundUVNormal, skyUVNormal);
				break;
			}
			// This choice reads the field newLevel rather than the argument newLevelNum.
			switch (newLevel)
			{
			case 10:
			case 17:
			case 5:
				skyNormal[4].material.mainTexture = skyboxTop[0];
				break;
			case 13:
			case 14:
			case 15:
				skyNormal[4].material.mainTexture = skyboxTop[2];
				break;
			default:
				skyNormal[4].material.mainTexture = skyboxTop[1];
				break;
			}
		}
	}

	private void ToggleUV(GameObject newGroundUV, GameObject newSkyUV)
	{
		// The previous object is deactivated only when it differs from the new one, so reusing the
		// same pair leaves it active.
		if (lastGroundUV != newGroundUV && lastGroundUV != null)
		{
			lastGroundUV.SetActive(false);
		}
		if (lastSkyUV != newSkyUV && lastSkyUV != null)
		{
			lastSkyUV.SetActive(false);
		}
		newGroundUV.SetActive(true);
		newSkyUV.SetActive(true);
		lastGroundUV = newGroundUV;
		lastSkyUV = newSkyUV;
	}
}
