/*
 * Base data for a mission definition, serialized with XmlSerializer; the XmlInclude attributes let
 * the two subclasses be read and written through MissionInfo references. Subclasses supply
 * availability and may override the formatted texts, the name of their runtime mission class and
 * icon loading.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(MissionInfo_DestroyEnemy))]
[XmlInclude(typeof(MissionInfo_CompleteLevelInTime))]
public abstract class MissionInfo {
	public string id;
	public string title;
	public string description;
	public string descriptionKey; // key for localization
	public string icon;
	public float targetProgress;
	public Reward reward;
	public bool hasCountableProgress = true;
	public bool isAvailableInitially;
	public int difficultyLevel = 1;
	public float probability = 1f;

	public virtual string formattedDescription {
		get {
			return string.Format(description, targetProgress);
		}
	}

	public virtual string formattedTitle {
		get {
			return title;
		}
	}

	public virtual string missionObjectTypeName {
		get {
			return typeof(MissionInfo).Name;
		}
	}

	public virtual Sprite LoadIcon() {
		return MissionManager.LoadMissionIcon(this);
	}

	public abstract bool IsMissionAvailable();
}
