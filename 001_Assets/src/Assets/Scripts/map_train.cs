/*
 * Plays a chained train animation on the map, one component per car. An animation event on each
 * car starts the next car's clip. The engine fades the train sound in and out while its own clip
 * or the last car's clip plays. The horn and light flare are level-12 only; on any other level,
 * each physics step stops the sound and hides the flare.
 */
using UnityEngine;

public class map_train : MonoBehaviour 
{
	public Animation nextTrainAnimation;
	public bool isEngine;
	public bool isLastTrain;
	public Animation lastTrain;

	public AudioSource engineHorn;
	public AudioSource trainSound;
	public GameObject lightFlare;
	
	public UI_map UI_mapScript;
	public Renderer trainRenderer;

	void Awake()
	{
		// Every car plays its clip at half speed and stays hidden until its EventTurnOnRenderer
		// event fires.
		animation[animation.clip.name].speed = 0.5f;
		trainRenderer.enabled = false; 
	}
	
	float newVolumn;

	bool engineOutOfTunnel = false;
	void FixedUpdate()
	{
		if (isEngine)
		{
			if (animation.isPlaying || lastTrain.isPlaying)
			{
				if (!trainSound.isPlaying)
				{
					// The sound restarts only after EventEngineStart has run; the last car's
					// renderer-off event clears the flag again.
					if (engineOutOfTunnel)
					trainSound.Play();
				}
				if (!lightFlare.activeSelf)
				{
					if (UI_mapScript.currentLevel == 12)
					{
						if (animation.isPlaying)
						{
							if (animation[animation.clip.name].time>1.1f)
							{
								lightFlare.SetActive(true);
							}
						}
					}
				}
				// The volume rises 0.5 per second, so starting from EventEngineStart's 0.1 it
				// reaches 1 after 1.8 s. On the way out it falls at the same rate and stops at 0.
				newVolumn = newVolumn + 0.5f *  Time.deltaTime;
				if (newVolumn < 1)
				{
					trainSound.volume = newVolumn;
				}else{
					newVolumn = 1f;
				}
				
			}
			else 
			{
				if (trainSound.isPlaying)
				{
					newVolumn = newVolumn - 0.5f * Time.deltaTime;
					if (newVolumn <=0)
					{
						trainSound.volume =0;
						trainSound.Stop();
						newVolumn = 0;
						lightFlare.SetActive(false);
					}else{
						trainSound.volume = newVolumn;
					}
				}
			}
			if (UI_mapScript.currentLevel != 12)
			{
				if (trainSound.isPlaying)
				{
					trainSound.Stop();
				}
				
				if (lightFlare.activeSelf)
				{
					lightFlare.SetActive(false);
				}
			}
		}
	}

	//EventsForAnimation
	void EventFromEngine()
	{
		if (isEngine)
		{
			nextTrainAnimation.Play();
		}
	}

	void EventFromTrainNormal()
	{
		if (!isEngine)
		{
			if (nextTrainAnimation != null)
			{
				nextTrainAnimation.Play();
			}
		}
	}
	
	void EventEngineStart()
	{
		if (isEngine)
		{
			if (UI_mapScript.currentLevel == 12)
			{
				engineHorn.Play();
			}

			engineOutOfTunnel = true;
			trainSound.volume = 0.1f;
			newVolumn = 0.1f;
			trainSound.Play(); 

			//turn on light
			lightFlare.SetActive(true);
		}
	}

	void EventTurnOnRenderer(){
		trainRenderer.enabled = true; 
	}
	void EventTurnOffRenderer(){
		trainRenderer.enabled = false;
		if (isLastTrain)
		{
			engineOutOfTunnel = false;
		}
	}
}
