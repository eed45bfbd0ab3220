/*
 * Shows a torch object while a flag burns. When burning ends, it asks FactionScript to change the
 * flag and hides the torch again; save and load use only the default component handling.
 */
using UnityEngine;

public class FlagScript : MonoBehaviour, ISaloObject
{
  public GameObject torch;

  public string ClassSaveName => "FlagScript";

  public SerializableGUID GUID => this.GetComponent<SaloGUID>().FindLocal(this);

  private void Start()
  {
  }

  public void Burning() => this.torch.SetActive(true);

  public void Burned()
  {
    Singleton<FactionScript>.Instance.ChangeFlag();
    this.torch.SetActive(false);
  }

  public bool Load(SaloHelper reader) => reader.DefaultLoadComponent();

  public void Initialize(SaloHelper reader)
  {
  }

  public void Initialize()
  {
  }

  public void Save(SaloHelper writer) => writer.DefaultSaveComponent();
}
