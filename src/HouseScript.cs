/*
 * Opens or closes a house's door animation depending on the day-night blend and on villagers
 * heading for this door. Each frame, the light is shown once Blend reaches 0.75. From that point,
 * users is rebuilt from villager-tagged objects, and a non-empty list plays the open clip for the
 * house's type. Animator state is saved as custom data and replayed after loading.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseScript : MonoBehaviour, ISaloObject
{
  /// <summary>
  /// Positions of villagers counted this frame; the list is cleared and refilled every frame while
  /// Blend is at least 0.75, and only its count is read.
  /// </summary>
  public List<Vector2> users = new List<Vector2>();
  [ES3NonSerializable]
  public GameObject light;
  /// <summary>
  /// Offset from the house's x to its door; a villager counts only if its target x equals the house
  /// x plus this offset.
  /// </summary>
  public float doorPos;
  public int type;
  [ES3NonSerializable]
  private Animator anim;

  public string ClassSaveName => "HouseScript";

  public SerializableGUID GUID => this.GetComponent<SaloGUID>().FindLocal(this);

  private void Awake() => this.anim = this.GetComponent<Animator>();

  private void Update()
  {
    this.light.SetActive(SerializedSingleton<DayNightHandler>.Instance.Blend >= 0.75);
    if (SerializedSingleton<DayNightHandler>.Instance.Blend >= 0.75)
    {
      this.users.Clear();
      foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("villager"))
      {
        // A villager counts when its x is within 1 unit of the house (y is copied from the house,
        // so only horizontal distance matters), it is WALKING, its targetPos approximately equals
        // the door x, and its sprite is visible. For example, a house at x 10 with doorPos 0.5
        // counts villagers heading for 10.5 while standing between x 9 and 11.
        if (Vector2.Distance(this.transform.position, new Vector2(gameObject.transform.position.x, this.transform.position.y)) < 1.0 && gameObject.GetComponent<VillagerScript>().GetState() == VillagerStates.WALKING && Mathf.Approximately(gameObject.GetComponent<VillagerScript>().targetPos, this.transform.position.x + this.doorPos) && gameObject.GetComponent<SpriteRenderer>().enabled)
          this.users.Add(gameObject.transform.position);
      }
      if (this.users.Count > 0)
        this.PlayOpen();
      else
        this.PlayClose();
    }
    else
      this.PlayClose();
  }

  private void PlayOpen()
  {
    // Types other than 0, 1 and 2 play no open or close clip.
    switch (this.type)
    {
      case 0:
        this.anim.Play("HouseOpen");
        break;
      case 1:
        this.anim.Play("House2Open");
        break;
      case 2:
        this.anim.Play("House3Open");
        break;
    }
  }

  private void PlayClose()
  {
    switch (this.type)
    {
      case 0:
        this.anim.Play("HouseClose");
        break;
      case 1:
        this.anim.Play("House2Close");
        break;
      case 2:
        this.anim.Play("House3Close");
        break;
    }
  }

  public bool Load(SaloHelper reader) => reader.DefaultLoadComponent();

  public void Initialize(SaloHelper reader)
  {
    int result;
    // The hash and time must both parse before the saved state is replayed on layer 0.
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
    // The two animator values are written only when the Animator exists and is enabled.
    if (!(this.anim && this.anim.enabled))
      return;
    AnimatorStateInfo stateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    writer.AddCustomData("anim.fullPathHash", stateInfo.fullPathHash.ToString());
    writer.AddCustomData("anim.normalizedTime", stateInfo.normalizedTime.ToString());
  }
}
