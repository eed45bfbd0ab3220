using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// Token: 0x02000630 RID: 1584
public class CourierImageScript : MonoBehaviour
{
	// Token: 0x06002B8F RID: 11151 RVA: 0x00022962 File Offset: 0x00020B62
	private void Start()
	{
		this.SR = base.GetComponent<Image>();
		base.StartCoroutine(this.Blinker());
	}

	// Token: 0x06002B90 RID: 11152 RVA: 0x0020E24B File Offset: 0x0020C44B
	private void Update()
	{
		// The icon is shown only while the courier has arrived, checked every frame.
		this.SR.enabled = Singleton<GameHandler>.Instance.horseArrived;
	}

	// Token: 0x06002B91 RID: 11153 RVA: 0x0020E262 File Offset: 0x0020C462
	private System.Collections.IEnumerator Blinker()
	{
		// One cycle fades out over 1.25 s then in over 1.25 s, matching the 2.5 s wait before the
		// next cycle starts.
		this.SR.DOFade(0f, 1.25f).OnComplete(delegate
		{
			this.SR.DOFade(1f, 1.25f);
		});
		yield return new WaitForSeconds(2.5f);
		base.StartCoroutine(this.Blinker());
		yield break;
	}

	// Token: 0x04003061 RID: 12385
	private Image SR;
}
