using System.Runtime.CompilerServices;
using UnityEngine;

namespace BattleTournament
{
	// Token: 0x02000771 RID: 1905
	public class BattleTourMsgBase : MonoBehaviour
	{
		// Token: 0x06003352 RID: 13138 RVA: 0x0011BDC6 File Offset: 0x00119FC6
		public void Start()
		{
			// Each window subscribes to the static close event on Start, so one result window's
			// close button closes every window subscribed at that time.
			this.RegisterDelegateEvent();
		}

		// Token: 0x06003353 RID: 13139 RVA: 0x0011BDCE File Offset: 0x00119FCE
		public void OnDestroy()
		{
			// Unsubscribing on destroy keeps the static event from calling destroyed windows.
			this.UnRegisterStaticDelegateEvent();
		}

		// Token: 0x06003354 RID: 13140 RVA: 0x0011BDD6 File Offset: 0x00119FD6
		private void RegisterDelegateEvent()
		{
			BattleTourResultWindow.OnClickCloseBtnEvent += this.OnClose;
		}

		// Token: 0x06003355 RID: 13141 RVA: 0x0011BDE9 File Offset: 0x00119FE9
		private void UnRegisterStaticDelegateEvent()
		{
			BattleTourResultWindow.OnClickCloseBtnEvent -= this.OnClose;
		}

		// Token: 0x06003356 RID: 13142 RVA: 0x0011BDFC File Offset: 0x00119FFC
		public void SetCloseExternalCallback(MsgCallback callback)
		{
			this.OnCloseExternalCallback = callback;
		}

		// Token: 0x06003357 RID: 13143 RVA: 0x0011BE05 File Offset: 0x0011A005
		public void SetCloseInternalCallback(MsgCallback callback)
		{
			this.OnCloseInternalCallback = callback;
		}

		// Token: 0x06003358 RID: 13144 RVA: 0x0011BE0E File Offset: 0x0011A00E
		private void SetData(JSON data)
		{
			this.m_data = data;
		}

		// Token: 0x06003359 RID: 13145 RVA: 0x0011BE17 File Offset: 0x0011A017
		public void SetOpen(JSON _data)
		{
			// Data must be stored before the open event, since subclasses read m_data while
			// opening.
			this.SetData(_data);
			this.OnOpenWindowEvent();
		}

		// Token: 0x0600335A RID: 13146 RVA: 0x0011BE26 File Offset: 0x0011A026
		public void OnClose()
		{
			// The window hides first, then the external and internal callbacks get the GameObject
			// name, which callers compare, e.g. "UpdateMsg".
			this.OnCloseWindowEvent();
			if (this.OnCloseExternalCallback != null)
			{
				this.OnCloseExternalCallback(base.gameObject.name);
			}
			if (this.OnCloseInternalCallback != null)
			{
				this.OnCloseInternalCallback(base.gameObject.name);
			}
		}

		// Token: 0x0600335B RID: 13147 RVA: 0x0011BE66 File Offset: 0x0011A066
		public virtual void OnOpenWindowEvent()
		{
			base.gameObject.SetActive(true);
		}

		// Token: 0x0600335C RID: 13148 RVA: 0x0011BE74 File Offset: 0x0011A074
		public virtual void OnCloseWindowEvent()
		{
			base.gameObject.SetActive(false);
		}

		// Token: 0x04003511 RID: 13585
		public MsgCallback OnCloseExternalCallback;

		// Token: 0x04003512 RID: 13586
		public MsgCallback OnCloseInternalCallback;

		// Token: 0x04003513 RID: 13587
		protected JSON m_data;
	}
}
