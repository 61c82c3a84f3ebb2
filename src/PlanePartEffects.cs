/*
 * Spawns particle effects as children of this object for a PlaneEffectType, using the first
 * matching entry in planeEffects. The spawned transforms are kept per type in playingEffects. A
 * repeated request for a type whose effects all still exist only re-applies the duration. If any
 * of them is gone, the rest are destroyed and the whole set is spawned again. Durations go to an
 * XffectComponent's LifeTime when one is present; otherwise they become a delayed Destroy, which
 * -1 skips.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanePartEffects : MonoBehaviour, IPlaneEffect
{
	private Transform m_transform;
	
	public PlanePartEffectModel[] planeEffects;

	private Dictionary<int, List<Transform>> playingEffects = new Dictionary<int, List<Transform>>();

    Transform ThisTransform
    {
    	get {
			if(m_transform == null) {
				m_transform = transform;
			}
			return m_transform;
		}
    }
	
	public void PlayPlaneEffect(PlaneEffectType type)
	{
		PlayPlaneEffect(type, -1);
	}
	
	public void PlayPlaneEffect(PlaneEffectType type, float duration)
	{
		List<Transform> effects = null;
		// The dictionary is keyed by the enum cast to int.
		if(playingEffects.TryGetValue((int)type, out effects)) {
		    bool shouldReturn = true;
			foreach(Transform t in effects) {
			    if(t == null) {
			        shouldReturn = false;
					break;
				}
			}
			
			if(shouldReturn) {
				foreach(Transform t in effects) {
				    if(t != null) {
				        SetXEffectDuration(t, duration);
					}
				}
				return;
			}
		    else {
		        playingEffects.Remove((int)type);
			    foreach(Transform t in effects) {
			        if(t != null) {
				        Destroy(t.gameObject);
				    }
			    }
		    }
		}
		
		PlanePartEffectModel model = null;
		foreach(PlanePartEffectModel m in planeEffects) {
		    if(m.type == type) {
		        model = m;
				break;
			}
		}
		
		if(model == null) {
			return;
		}

		System.Action<Transform, float> action = null;
		if(model.effectType == ParticleEffectType.XffectParticleSystem) {
		    action = SetXEffectDuration;
		}
		else if(model.effectType == ParticleEffectType.UnityParticleSystem) {
			action = SetUnityEffectDuration;
		}
		
		List<Transform> newEffects = new List<Transform>();
		
		// Three layouts are supported: one prefab copied to every position, prefabs paired with
		// positions by index (spawned last to first), or every prefab placed at one position. Any
		// other combination of lengths spawns nothing but still registers an empty list, and later
		// requests for that type then return early.
		if(model.effects.Length == 1) {
			foreach(Vector3 v in model.effectPostions) {
				Transform effect = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(model.effects[0], ThisTransform);
				effect.localPosition = v;
				newEffects.Add(effect);
				action(effect, duration);
			}
		}
		else if(model.effects.Length == model.effectPostions.Length) {
		    for(int i = model.effects.Length - 1; i >= 0; i--) {
				Transform effect = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(model.effects[i], ThisTransform);
				effect.localPosition = model.effectPostions[i];
				newEffects.Add(effect);
				action(effect, duration);
			}
		}
		else if(model.effectPostions.Length == 1) {
		    foreach(Transform t in model.effects) {
				Transform effect = GameObjectUtilities.InstantiateToChildWithOrginalLocalPosition(t, ThisTransform);
				effect.localPosition = model.effectPostions[0];
				newEffects.Add(effect);
				action(effect, duration);
			}
		}
		
		// Dictionary.Add throws on an existing key. By this point the branch above has either
		// returned or removed the entry for this type.
		playingEffects.Add((int)type, newEffects);
	}
	
	public void StopPlayingEffect(PlaneEffectType type)
	{
		List<Transform> effects = null;
		if(playingEffects.TryGetValue((int)type, out effects)) {
		    foreach(Transform t in effects) {
			    if(t != null) {
			        // A duration of 0 sends Unity-system effects to Destroy immediately. The list
			        // entry is kept, so the next play finds null transforms and respawns the set.
			        SetXEffectDuration(t, 0);
				}
			}
		}
	}

	void SetXEffectDuration(Transform t, float duration)
	{
		XffectComponent component = t.GetComponent<XffectComponent>();
		if(component != null) {
			component.LifeTime = duration;
			component.Active();
		}
		else {
			SetUnityEffectDuration(t, duration);
		}
	}
	
	void SetUnityEffectDuration(Transform t, float duration)
	{
		// -1 is the no-limit value passed by the one-argument overload.
		if(duration != -1) {
			Destroy(t.gameObject, duration);
		}
	}
	
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
