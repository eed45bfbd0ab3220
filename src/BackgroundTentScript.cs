/*
 * Plays faction-specific tent animations and keeps the current animator state across saves. Awake
 * and Load both fetch the Animator and play the rise clip for the faction the FactionScript
 * singleton reports. Save writes the layer-0 state hash and normalized time as custom data. After
 * loading, Initialize(reader) replays that state.
 */
using UnityEngine;

public class BackgroundTentScript : MonoBehaviour, ISaloObject
{
  public int type;
  [ES3NonSerializable]
  private Animator anim;

  public string ClassSaveName => "BackgroundTentScript";

  public SerializableGUID GUID => this.GetComponent<SaloGUID>().FindLocal(this);

  private void Awake() => this.InitComponents();

  private void InitComponents()
  {
    this.anim = this.GetComponent<Animator>();
    this.ChangeTent(Singleton<FactionScript>.Instance.currentFaction.faction);
  }

  private void Update()
  {
  }

  /// <summary>
  /// Each clip name is the faction prefix plus the numeric type, so type 2 under ENGLAND plays
  /// "EnglishTentBurning2"; factions other than these three play nothing.
  /// </summary>
  public void BurnTent(FactionsEnum currentFaction)
  {
    switch (currentFaction)
    {
      case FactionsEnum.BANDITS:
        this.anim.Play("BanditTentBurning" + type);
        break;
      case FactionsEnum.ENGLAND:
        this.anim.Play("EnglishTentBurning" + type);
        break;
      case FactionsEnum.FRANCE:
        this.anim.Play("FrenchTentBurning" + type);
        break;
    }
  }

  public void ChangeTent(FactionsEnum currentFaction)
  {
    switch (currentFaction)
    {
      case FactionsEnum.BANDITS:
        this.anim.Play("BanditTentRise" + type);
        break;
      case FactionsEnum.ENGLAND:
        this.anim.Play("EnglishTentRise" + type);
        break;
      case FactionsEnum.FRANCE:
        this.anim.Play("FrenchTentRise" + type);
        break;
    }
  }

  public bool Load(SaloHelper reader)
  {
    // The Animator must be fetched here as well as in Awake, so that Initialize(reader) has a
    // component to replay the saved state on.
    this.InitComponents();
    reader.DefaultLoadComponent();
    return true;
  }

  public void Initialize(SaloHelper reader)
  {
    int result;
    // Both custom values must parse, or nothing is replayed; Play then jumps layer 0 to the saved
    // state hash at the saved normalized time, and the null-conditional skips it if anim is unset.
    if (!int.TryParse(reader.GetCustomData("anim.fullPathHash"), out result))
      return;
    float result1 = -1f;
    if (!float.TryParse(reader.GetCustomData("anim.normalizedTime"), out result1))
      return;
    this.anim?.Play(result, 0, result1);
  }

  public void Initialize()
  {
  }

  public void Save(SaloHelper writer)
  {
    writer.DefaultSaveComponent();
    // A missing, destroyed or disabled Animator means only the default component data is written.
    if (!(this.anim && this.anim.enabled))
      return;
    AnimatorStateInfo stateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    writer.AddCustomData("anim.fullPathHash", stateInfo.fullPathHash.ToString());
    writer.AddCustomData("anim.normalizedTime", stateInfo.normalizedTime.ToString());
  }
}
