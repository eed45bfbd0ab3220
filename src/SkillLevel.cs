/*
 * Tracks one skill's base level, bonus level and experience toward the next level. AddExperience
 * adds points and raises the level once the total reaches 100 times the current level, then resets
 * experience to zero. GetProgress and ExperienceCount read the same fields for display.
 */
using System;
using UnityEngine;

[Serializable]
public class SkillLevel
{
	public int GetBasicLevel()
	{
		return this.level;
	}

	/// <summary>
	/// The bonus is reduced by the smith's annoyance, so it can go negative.
	/// </summary>
	public int GetBonusLevel(SmithScript _smith)
	{
		return this.bonusLevel - _smith.annoyance;
	}

	public int GetLevel()
	{
		return this.level + this.bonusLevel;
	}

	public float GetProgress()
	{
		if (this.level > 0)
		{
			return experience / (float)(this.level * 100);
		}
		return experience / 100f;
	}

	/// <summary>
	/// Only smith skills read the modifiers list, where a gifted modifier gives a 30 in 100 chance
	/// of one extra point. Experience over the threshold is dropped, and at most one level is
	/// gained per call. At level 0 the threshold is 0, so any call raises the level to 1.
	/// </summary>
	public void AddExperience(int _amount, global::System.Collections.Generic.List<Modifier> modifiers)
	{
		this.experience += _amount;
		if (this.type == SkillType.SMITH && modifiers.Find((Modifier x) => x.type == ModifiersType.GIFTED) != null && UnityEngine.Random.Range(1, 101) <= 30)
		{
			this.experience++;
		}
		if (this.experience >= this.level * 100)
		{
			this.experience = 0;
			this.level++;
		}
	}

	public void SetLevel(int _level)
	{
		this.level = _level;
	}

	public void SetBonusLevel(int _level)
	{
		this.bonusLevel = _level;
	}

	public void AddLevel()
	{
		this.level++;
		this.experience = 0;
	}

	/// <summary>
	/// Adds 100 times i for each level i below the current one, plus the current experience. Level
	/// 3 with 50 experience gives 0 + 100 + 200 + 50, or 350.
	/// </summary>
	public int ExperienceCount()
	{
		int num = 0;
		for (int i = 0; i < this.level; i++)
		{
			num += 100 * i;
		}
		return num + this.experience;
	}

	public override string ToString()
	{
		return L.G(this.description);
	}

	[SerializeField]
	private int level;

	[SerializeField]
	private int bonusLevel;

	[SerializeField]
	private int experience;

	[SerializeField]
	private string description;

	public SkillType type;

	public Sprite texture;
}
