/*
 * Loads saved player preferences and applies them to the camera, GameManager traffic limits, audio
 * mixer, culling distances, quality level and city shadows, and writes each change back to
 * PlayerPrefs. Init collects the city's MeshRenderers, and GraphLevel needs that list, so Init
 * must run before it. Sensitivity and volume setters apply at once. Graphics, render distance and
 * traffic are read from the controls and applied only by SaveChange. OpenSettings records those
 * control values so that Cancel can put them back.
 */
using UmbraEvolution;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Collections.Generic;

#pragma warning disable 0649

namespace MyTPS
{
	public class Settings : MonoBehaviour
	{
		public CameraHandler camHandler;

		public GameObject settings;

		public AudioMixer mixer;

		public Light sun;

		public PerLayerCulling cam;

		public GameObject city;

		[Space(10f)]
		public Dropdown graph;

		public Slider sens;

		public Slider music;

		public Slider SFX;

		public Slider vehTraf;

		public Slider humTraf;

		public Slider rend;

		/// <summary>
		/// Last SFX volume the player chose; it reaches the "SFX" mixer parameter only through
		/// Start or SFXVolumeInGame.
		/// </summary>
		private float SFXvolume;

		/// <summary>
		/// Every MeshRenderer under city, gathered once in Init and reused by GraphLevel.
		/// </summary>
		private List<MeshRenderer> renderCity;

		/// <summary>
		/// mVehTraf, mHumTraf, mRend and mGraph hold the control values from when the panel opened,
		/// so Cancel can restore them.
		/// </summary>
		private float mVehTraf;

		private float mHumTraf;

		private float mRend;

		private int mGraph;

		/// <summary>
		/// Defaults when nothing is saved: sensitivity 0.01, 7 vehicles, 20 people, render distance
		/// 500, quality level 1.
		/// </summary>
		public void Init()
		{
			renderCity = new List<MeshRenderer>();
			foreach (MeshRenderer item in city.GetComponentsInChildren<MeshRenderer>())
			{
				renderCity.Add(item);
			}
			camHandler.rotateSpeed = PlayerPrefs.GetFloat("Sens", 0.01f);
			sens.value = camHandler.rotateSpeed;
			GameManager.instance.maxVehicles = PlayerPrefs.GetInt("TrV", 7);
			vehTraf.value = GameManager.instance.maxVehicles;
			GameManager.instance.maxHumans = PlayerPrefs.GetInt("TrP", 20);
			humTraf.value = GameManager.instance.maxHumans;
			rend.value = PlayerPrefs.GetFloat("Rend", 500f);
			foreach (PerLayerCulling.LayerCullInfo layerCullInfo in cam.layerCullInfos)
			{
				// The layer named "Back" keeps its own cull distance; every other layer uses the
				// render distance.
				if (layerCullInfo.layerName != "Back")
				{
					layerCullInfo.cullDistance = rend.value;
				}
			}
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("Graph", 1));
			graph.value = PlayerPrefs.GetInt("Graph", 1);
			sun.shadowResolution = LightShadowResolution.FromQualitySettings;
			foreach (MeshRenderer item in renderCity)
			{
				// Levels 0 and 1 turn city shadows off, levels 2 and 3 turn them on, and any other
				// value leaves each renderer as it is.
				switch (PlayerPrefs.GetInt("Graph", 1))
				{
				case 0:
					item.shadowCastingMode = ShadowCastingMode.Off;
					break;
				case 1:
					item.shadowCastingMode = ShadowCastingMode.Off;
					break;
				case 2:
					item.shadowCastingMode = ShadowCastingMode.On;
					break;
				case 3:
					item.shadowCastingMode = ShadowCastingMode.On;
					break;
				}
			}
		}

		/// <summary>
		/// The single saved "SFX" value (default -5) feeds both the "SFX" and "UI" mixer
		/// parameters.
		/// </summary>
		private void Start()
		{
			mixer.SetFloat("SFX", PlayerPrefs.GetFloat("SFX", - 5f));
			mixer.SetFloat("UI", PlayerPrefs.GetFloat("SFX", - 5f));
			SFXvolume = PlayerPrefs.GetFloat("SFX", - 5f);
			SFX.value = PlayerPrefs.GetFloat("SFX", - 5f);
			mixer.SetFloat("Music", PlayerPrefs.GetFloat("Music", - 5f));
			music.value = PlayerPrefs.GetFloat("Music", - 5f);
		}

		public void GraphLevelBtn(int value)
		{
		}

		public void GraphLevel(int value)
		{
			QualitySettings.SetQualityLevel(value);
			PlayerPrefs.SetInt("Graph", value);
			sun.shadowResolution = LightShadowResolution.FromQualitySettings;
			foreach (MeshRenderer item in renderCity)
			{
				switch (value)
				{
				case 0:
					item.shadowCastingMode = ShadowCastingMode.Off;
					break;
				case 1:
					item.shadowCastingMode = ShadowCastingMode.Off;
					break;
				case 2:
					item.shadowCastingMode = ShadowCastingMode.On;
					break;
				case 3:
					item.shadowCastingMode = ShadowCastingMode.On;
					break;
				}
			}
		}

		public void RenderDistanceBtn(float f)
		{
		}

		public void RenderDistance(float f)
		{
			foreach (PerLayerCulling.LayerCullInfo layerCullInfo in cam.layerCullInfos)
			{
				if (layerCullInfo.layerName != "Back")
				{
					layerCullInfo.cullDistance = f;
				}
			}
			PlayerPrefs.SetFloat("Rend", f);
		}

		public void TrafficVehicleBtn(float i)
		{
		}

		public void TrafficVehicle(float i)
		{
			GameManager.instance.maxVehicles = (int)i;
			PlayerPrefs.SetInt("TrV", (int)i);
		}

		public void TrafficPeopleBtn(float i)
		{
		}

		public void TrafficPeople(float i)
		{
			GameManager.instance.maxHumans = (int)i;
			PlayerPrefs.SetInt("TrP", (int)i);
		}

		/// <summary>
		/// Only the "UI" parameter changes here; the "SFX" parameter gets the new value when
		/// SFXVolumeInGame runs.
		/// </summary>
		public void SFXVolume(float f)
		{
			SFXvolume = f;
			PlayerPrefs.SetFloat("SFX", f);
			mixer.SetFloat("UI", SFXvolume);
		}

		public void MusicVolume(float f)
		{
			mixer.SetFloat("Music", f);
			PlayerPrefs.SetFloat("Music", f);
		}

		public void TouchSensitivity(float f)
		{
			camHandler.rotateSpeed = f;
			PlayerPrefs.SetFloat("Sens", f);
		}

		public void SFXVolumeInGame()
		{
			mixer.SetFloat("SFX", SFXvolume);
		}

		public void OpenSettings()
		{
			mVehTraf = vehTraf.value;
			mHumTraf = humTraf.value;
			mRend = rend.value;
			mGraph = graph.value;
			settings.SetActive(true);
			AudioManager.inst.Click();
		}

		/// <summary>
		/// Commits the values now in the controls through the same setters, which also save them to
		/// PlayerPrefs.
		/// </summary>
		public void SaveChange()
		{
			GraphLevel(graph.value);
			RenderDistance(rend.value);
			TrafficVehicle(vehTraf.value);
			TrafficPeople(humTraf.value);
			settings.SetActive(false);
			AudioManager.inst.Click();
		}

		/// <summary>
		/// Sets the controls back to the values recorded in OpenSettings; the saved preferences
		/// stay as they were.
		/// </summary>
		public void Cancel()
		{
			graph.value = mGraph;
			rend.value = mRend;
			humTraf.value = mHumTraf;
			vehTraf.value = mVehTraf;
			settings.SetActive(false);
			AudioManager.inst.Click();
		}
	}
}
