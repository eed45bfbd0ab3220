/*
 * Rolls the quality of a smith's result from two chance values and keeps a GUID registered with
 * SaloGUIDManager for saving.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmithQualityChances : ISaloObject
{
    private SerializableGUID _guid;
    public SerializableGUID GUID => _guid;

    public string ClassSaveName { get { return "SmithQualityChances"; } }

    public List<QualityChances> chances;

    /// <summary>
    /// Needs at least two entries. When taskType is true, the BEST threshold is the larger of the
    /// two chances, and when false, the smaller; a roll up to the sum of both is USUAL, and above
    /// it WORST. Example: chances 0.2 and 0.5 with a roll of 0.6 and true give a threshold of 0.5,
    /// so the result is USUAL (0.6 ≤ 0.7); a roll of 0.8 gives WORST.
    /// </summary>
    public QualityEnum GetQuality(bool taskType)
    {
        float qualityRoll = Random.value;
        float qualityTarget = chances[0].chance;

        if (taskType && chances[0].chance < chances[1].chance)
        {
            qualityTarget = chances[1].chance;
        }
        if (!taskType && chances[0].chance > chances[1].chance)
        {
            qualityTarget = chances[1].chance;
        }

        if (qualityRoll <= qualityTarget)
        {
            return QualityEnum.BEST;
        }

        if (qualityRoll <= chances[1].chance + chances[0].chance)
        {
            return QualityEnum.USUAL;
        }

        return QualityEnum.WORST;
    }

    public void Initialize(SaloHelper reader)
    {
        _guid = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(_guid, this);
    }

    public void Initialize()
    {
        _guid = SerializableGUID.NewGuid(); SaloGUIDManager.Register(_guid, this);
    }

    public bool Load(SaloHelper reader)
    {
        var result = reader.DefaultLoadComponent();
        var loaded = reader.RootGUID;
        SaloGUIDManager.Remove(_guid);
        _guid = loaded;
        SaloGUIDManager.Register(_guid, this);
        return result;
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
