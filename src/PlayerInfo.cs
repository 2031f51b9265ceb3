/*
 * Player profile holding the chosen language and the game attributes owned, with missions counting
 * as completed when they are owned. Save writes the attribute names, each owned mission's own data
 * and the language to JSON, and Load restores them by looking names up in the attribute database.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalneTor;

[System.Serializable]
public class PlayerInfo
{
	public Globalizer.Language language;
	public List<GameAttribute> attributes = new List<GameAttribute>();

	public int completedMissionCount
	{
		get
		{
			int wRes = 0;
			// Missions are taken from the database, and only those also in this player's list are
			// counted.
			List<GameAttribute> missions = AttributeDatabase.instance.attributes.FindAll(p => p is Mission);
			
			foreach (GameAttribute mission in missions)
				if (OwnsAttribute(mission))
					++wRes;

			return wRes;
		}
	}
	
	public void AquireAttribute(GameAttribute pAttribute)
	{
		if (!attributes.Contains(pAttribute))
			attributes.Add(pAttribute);
	}
	
	public void ClearAttribute(GameAttribute pAttribute)
	{
		int index = attributes.IndexOf(pAttribute);
		
		if (index != -1)
			attributes.RemoveAt(index);
	}
	
	public bool OwnsAttribute(GameAttribute pAttribute)
	{
		return attributes.Contains(pAttribute);
	}

	public bool DoneAllLevels()
	{
		// With no missions in the database this returns true.
		var missions = AttributeDatabase.instance.attributes.FindAll(p => p is Mission);

		foreach (var mission in missions)
			if (!OwnsAttribute(mission))
				return false;
		return true;
	}

	/****************************
	 * Saving
	 */
	
	public JSONNode Save(JSONNode node)
	{
		SaveAttriubteArray(node["attributes"], attributes);
		// Only missions in the player's list are written, each under its name followed by its own
		// saved data.
		SaveMissions(node["missions"], attributes.FindAll(p => p is Mission).ConvertAll<Mission>(p => p as Mission));
		node["language"].asText = language.ToString();
		return node;
	}
	
	public void Load(JSONNode node)
	{
		attributes.Clear();
		// The loaded language is also set as the global selection, and an unreadable value falls
		// back to the default language.
		language = Globalizer.selectedLanguage = node["language"].asText.ToEnum<Globalizer.Language>(Globalizer.defaultLanguage);
		LoadAttributeArray(node["attributes"], attributes);
		// Mission data is applied to missions found in the database by name, whether or not they
		// were restored into the attribute list.
		LoadMissions(node["missions"]);
	}
	
	private void SaveAttriubteArray(JSONNode pOutput, List<GameAttribute> input)
	{
		for (int i = 0; i < input.Count; ++i)
		{
			pOutput[i].asText = input[i].name;
		}
	}
	
	private void SaveMissions(JSONNode pOutput, List<Mission> input)
	{
		for (int i = 0; i < input.Count; ++i)
		{
			Mission current = input[i];;
			pOutput[i]["name"].asText = current.name;
			current.Save(pOutput[i]);
		}
	}
	
	private void LoadMissions(JSONNode pInput)
	{
		for (int i = 0; i < pInput.length; ++i)
		{
			string name = pInput[i]["name"].asText;
			Mission mission = AttributeDatabase.instance.GetAttribute<Mission>(name);
			
			// no mission found, then move along.
			if (mission == null) continue;
			
			mission.Load(pInput[i]);
		}
	}
	
	private void LoadAttributeArray(JSONNode pInput, List<GameAttribute> output)
	{	
		// Names no longer in the database are skipped, and found attributes are added as they
		// come, without the duplicate check AquireAttribute makes.
		for (int i = 0; i < pInput.length; ++i)
		{
			string name = pInput[i].asText;
			GameAttribute attribute = AttributeDatabase.instance.GetAttribute<GameAttribute>(name);

			// no attribute found, then move along.
			if (attribute == null) continue;

			output.Add(attribute);
		}
	}
}
