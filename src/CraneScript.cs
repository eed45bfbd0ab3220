using UnityEngine;

// Token: 0x020006D9 RID: 1753
public class CraneScript : MonoBehaviour
{
	// Token: 0x06002E42 RID: 11842 RVA: 0x0023CB0A File Offset: 0x0023AD0A
	private void Start()
	{
		this.anim = base.GetComponent<Animator>();
	}

	// Token: 0x06002E43 RID: 11843 RVA: 0x0023CB18 File Offset: 0x0023AD18
	private void Update()
	{
		// Calling Play each frame with the same state restarts nothing but switches at once when
		// day changes.
		this.anim.Play(SerializedSingleton<DayNightHandler>.Instance.IsDay() ? "CraneDay" : "CraneNight");
	}

	// Token: 0x040032E0 RID: 13024
	private Animator anim;
}
