/*
 * Exposes one trigger event, "Show Result UI", and hands it to whatever callback has been assigned
 * to OnShowResultUI, so code outside this receiver decides what showing the result actually does.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace Assets.Script.Logic.EventReceiver
{
    public class ResultUIEventReceiver : AbstractTriggerEventReceiver
    {
        public Action OnShowResultUI { get;set; }

        #region AbstractTriggerEventReceiver
        // 子クラスでは、親クラスで定義しているデータ構造を継承して子クラスで独自データとしてパラメータを定義した上で、
        //   ・パラメータと他のスクリプトのパラメータを繋ぐ（紐付ける）処理を行いたい場合は、AwakeImpl() を記述
        //   ・定義したイベント名毎にどう動作させたいかを TriggerActivate(CreatureScript, GameObject, int) で記述

        protected override void AwakeImpl()
        {

        }

        public override void TriggerActivate(CreatureScript activator, GameObject trigger, int eventIndex)
		{
		    // With no callback assigned the event is silently dropped; the activator, trigger and
		    // index are never used.
		    if(OnShowResultUI != null)
		    {
                OnShowResultUI();
		    }
		}

		protected override string[] GetEventNames()
		{
			return new[] {
				"Show Result UI", // 0
			};
		}

		#endregion
	}
}
