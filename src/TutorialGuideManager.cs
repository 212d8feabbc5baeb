/*
 * Drives the step-by-step tutorial guide. TutorialIndex names the current guide in
 * TutorialGuideTable, m_tranjection holds its remaining steps, and -3 means no tutorial. PlayNext
 * reports a finished guide and loads the next index when the queue is empty, hides buttons for the
 * upcoming step, then shows that step if it may play in the current context. The dialog calls back
 * into PlayNext, TryJumpMap, SkipTranjection and SkipAll. Completion reports are sent at once or
 * reserved and flushed by TrySendCurrentGuideEndPacket.
 */
using System.Collections.Generic;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class TutorialGuideManager
{
	private Queue<TutorialGuideInfo> m_tranjection;
	private TutorialGuideInfo m_currentInfo;
	private bool m_showingTutorial;
	public int m_tutorialIndex = -3;
	/// <summary>
	/// Index last reported to the server; starts at int.MinValue so the first report is never
	/// skipped.
	/// </summary>
	private int m_sendPacketIndex = int.MinValue;
	private TutorialGuideInfo.GuideForType m_currentGame;
	/// <summary>
	/// Set when a completion report is deferred; TrySendCurrentGuideEndPacket sends it, and
	/// SendCurrentGuideEndPacket clears it.
	/// </summary>
	private bool m_sendPacketReserved = false;
	
	public int TutorialIndex {
		get { return m_tutorialIndex; }
		// Setting -3 ends the tutorial without loading a step queue, so m_tranjection keeps its
		// old contents. Any other value is expected to increase; a smaller or equal value is
		// logged as an error but still applied, and that guide's steps are loaded.
		set {
			if (value == -3) {
				m_tutorialIndex = value;
				return;
			} else if (value <= m_tutorialIndex) {
				string logString = string.Format(
					"Next Tutorial Is LessEqual Current Tutorial. Current {0}, Next {1}", 
					m_tutorialIndex, value);
				Debug.LogError(logString);
			}
			m_tutorialIndex = value;
			m_tranjection = TutorialGuideTable.GetTutorialGuideInfo(m_tutorialIndex);
		}
	}
	
	public void Init(int clearedIndex) {
		// -3 means no tutorial, -1 and -2 start from the first guide, and any other value is the
		// last cleared guide, so play resumes at the guide after it.
		if(clearedIndex == -3){
			// Empty
			m_tutorialIndex = -3;
		} else if(clearedIndex == -1 || clearedIndex == -2){	// InValid , None
			// 첫 시작
			TutorialIndex = TutorialGuideTable.FirstIndex;
		} else{
			TutorialIndex = TutorialGuideTable.GetNextIndex(clearedIndex);
		}
		m_sendPacketReserved = false;
	}
	
	public bool TutorialStarted{get{return m_showingTutorial;}}
	
	/// <summary>
	/// With no current step, every button is allowed.
	/// </summary>
	public bool CheckButtonIdentifier(int buttonIdentifier) {
		if (m_currentInfo == null) {
			return true;
		}
		return m_currentInfo.ActivateButtonIdentifiers.Contains(buttonIdentifier);
	}
	
	public bool IsNext(int pointingTutorialIndex, int pointingTutorialStep) {
		TutorialGuideInfo nextGuideInfo;
		int index = GetNextTutorialIndex(out nextGuideInfo);
		if (index == -3) {
			return false;
		}
		return pointingTutorialIndex == index && pointingTutorialStep == nextGuideInfo.GuideStep;
	}
	
	/// <summary>
	/// Looks ahead without changing state. It returns the current guide's next step if steps
	/// remain, otherwise the first step of the following guide, and -3 when there is none.
	/// </summary>
	private int GetNextTutorialIndex(out TutorialGuideInfo nextGuideInfo){
		nextGuideInfo = null;
		if(TutorialIndex == -3){
			return -3;
		}
		int index = TutorialIndex;
		Queue<TutorialGuideInfo> queue = m_tranjection;
		
		if(queue.Count == 0){
			index = TutorialGuideTable.GetNextIndex(index);
			if(index == -3){
				return -3;
			}
			queue = TutorialGuideTable.GetTutorialGuideInfo(index);
		}
		nextGuideInfo = queue.Peek();
		return index;
	}
	
	public void StageClear() {
		TutorialGuideInfo nextGuideInfo;
		if (GetNextTutorialIndex(out nextGuideInfo) == -3) {
			return;
		}
		// If the next step is flagged to finish on delay or now and may play for Stage on the
		// current map, the completion report is reserved rather than sent.
		if (nextGuideInfo.GuideStepTerminateDelayOrNow
		    && nextGuideInfo.CanPlay(TutorialGuideInfo.GuideForType.Stage, new MapID[] { Engine.Instance.MapID })) {
			ReserveSendCurrentGuideEndPacket();
		}
	}
	
	public bool PlayVillageStart(){
		m_currentGame = TutorialGuideInfo.GuideForType.Village;
		return PlayNext();
	}
	
	public bool PlayStageEnd(){
		m_currentGame = TutorialGuideInfo.GuideForType.Stage;
		return PlayNext();
	}
	
	public bool PlayForEvent(){
		if (TutorialStarted) {
			return false;
		}
		m_currentGame = TutorialGuideInfo.GuideForType.EventStart;
		return PlayNext();
	}
	
	/// <summary>
	/// Order matters: GetCurrentTutorial may move to the next guide, ButtonHide and CanPlay then
	/// peek at that guide's first step, and ShowTutorial dequeues it.
	/// </summary>
	public bool PlayNext(){
		if(TutorialIndex == -3){
			return false;
		}
		GetCurrentTutorial();
		ButtonHide();
		if(CanPlay()){
			ShowTutorial();
			return true;
		}else{
			UnshowTutorial();
			return false;
		}
	}
	
	public void StartButtonHide(){
		if(TutorialIndex == -3){
			return;
		}
		if(TutorialStarted){
			return;
		}
		if(m_tranjection.Count == 0){
			Debug.LogError("m_tranjection.Count is Zero. Called StartButtonHide() ");
		}
		ButtonHide();
	}
	
	private void ButtonHide(){
		if(TutorialIndex == -3){
			UIButtonIdentifierManager.ResetHide();
		}else{
			// Peek throws InvalidOperationException if the queue is empty here.
			UIButtonIdentifierManager.SetHide(m_tranjection.Peek().HideButtonIdentifiers);
		}
	}
	
	/// <summary>
	/// Leaves tutorial display, unpauses and loads the step's jump map as a combat level; returns
	/// false when there is no current step or the step has no jump map.
	/// </summary>
	public bool TryJumpMap(){
		if(TutorialIndex == -3){
			return false;
		}
		if(m_currentInfo == null){
			return false;
		}
		MapID jumpMapID = m_currentInfo.JumpMapID;
		
		if(jumpMapID == MapID.Invalid){
			return false;
		}else{
			m_showingTutorial =false;
			Engine.Instance.IsPaused = false;
			Engine.Instance.SetStageBlessEnable(false,false,false,false,CombatType.Normal);
			Engine.Instance.LoadCombatLevel(jumpMapID, CombatTicketType.None, true);
			return true;
		}
	}
	
	private void GetCurrentTutorial(){
		// While the guide still has steps nothing changes; otherwise its completion is reported
		// and TutorialIndex moves to the next guide, which may be -3.
		if(m_tranjection.Count > 0){
			return;
		}
		SendCurrentGuideEndPacket();
		TutorialIndex = TutorialGuideTable.GetNextIndex(TutorialIndex);
	}
	
	public bool CanPlayNext(TutorialGuideInfo.GuideForType gameType) {
		TutorialGuideInfo nextGuideInfo;
		if (GetNextTutorialIndex(out nextGuideInfo) == -3) {
			return false;
		}
		return nextGuideInfo.CanPlay(gameType, new MapID[0]);
	}
	
	private bool CanPlay(){
		if(TutorialIndex == -3){
			return false;
		}
		if(m_tranjection.Count == 0){
			return false;
		}
		return m_tranjection.Peek().CanPlay(m_currentGame, new MapID[0]);
	}
	
	public TutorialGuideInfo CurrentInfo
	{
		get {
			if(!TutorialStarted){
				return null;
			}else{
				return m_currentInfo;
			}
		}
	}
	
	private void ShowTutorial(){
		// A chain started by an event continues under EventChain, so later steps are checked
		// against that type rather than EventStart.
		if(m_currentGame == TutorialGuideInfo.GuideForType.EventStart){
			m_currentGame = TutorialGuideInfo.GuideForType.EventChain;
		}
		m_currentInfo = m_tranjection.Dequeue();
		// Empty steps show no dialog and never set m_showingTutorial; below, they immediately jump
		// to a map or chain on to the next step.
		if(m_currentInfo.GuideStepType != TutorialGuideInfo.GuideType.Empty){
			m_showingTutorial =true;
			UIButtonIdentifierManager.SetActivate(
				m_currentInfo.ActivateButtonIdentifiersArray, 
				m_currentInfo.ActivateButtonIdentifiers, 
				m_currentInfo.ActivateButtonOnly);
			Engine.Instance.UIContainer.CreateTutorialDialog(m_currentInfo, PlayNext, TryJumpMap, SkipTranjection, SkipAll);
		}
		Engine.Instance.IsPaused = m_currentInfo.Pause;
		// Now reports completion at once and ServerSync defers it; other terminate types send
		// nothing here.
		switch (m_currentInfo.GuideStepTerminate) {
		case TutorialGuideInfo.GuideStepTerminateType.Now:
			SendCurrentGuideEndPacket();
			break;
		case TutorialGuideInfo.GuideStepTerminateType.ServerSync:
			ReserveSendCurrentGuideEndPacket();
			break;
		}
		if(m_currentInfo.GuideStepType == TutorialGuideInfo.GuideType.Empty)
		{
			UnshowTutorial();
			if(TryJumpMap() == false)
				PlayNext();
		}
	}
	
	private void UnshowTutorial(){
		m_showingTutorial = false;
		Engine.Instance.IsPaused = false;
		Engine.Instance.UIContainer.DestroyTutorialDialog();
		UIButtonIdentifierManager.ResetActivate();
	}
	
	private void SkipTranjection(){
		// A skip target above the current index reports the current guide and jumps straight to
		// the target; otherwise the rest of the current guide is dropped and PlayNext moves to the
		// following guide.
		if(CurrentInfo != null
           && CurrentInfo.SkipNextGuideIndex != -1
		   && CurrentInfo.SkipNextGuideIndex > TutorialIndex){
			SendCurrentGuideEndPacket();
			TutorialIndex = CurrentInfo.SkipNextGuideIndex;
		}else{
			m_tranjection.Clear();
		}
		PlayNext();
	}
	
	private void SkipAll(){
		m_tranjection.Clear();
		TutorialIndex = -3;	//Empty, 튜토리얼 종료
		UnshowTutorial();
		UIButtonIdentifierManager.ResetHide();
		
		var packet = new ServerLibrary.Packets.TutorialSequenceNotifyPacket();
		// 서버에 T.G 모든 과정을 건너 뛰었음 마지막 T.G 라는 패킷을 보냅니다.
		packet.TutorialSequence = TutorialGuideTable.LastIndex;
		Engine.Instance.Network.Send(packet);
	}
	
	private void SendCurrentGuideEndPacket(){
		m_sendPacketReserved = false;
		if(m_sendPacketIndex == TutorialIndex){
			return;
		}
		var packet = new ServerLibrary.Packets.TutorialSequenceNotifyPacket();
		packet.TutorialSequence = TutorialIndex;
		m_sendPacketIndex = TutorialIndex;
		Engine.Instance.Network.Send(packet);
	}
	
	private void ReserveSendCurrentGuideEndPacket() {
		if (m_sendPacketIndex == TutorialIndex) {
			return;
		}
		m_sendPacketReserved = true;
	}
	
	public void TrySendCurrentGuideEndPacket() {
		if (m_sendPacketReserved == false) {
			return;
		}
		SendCurrentGuideEndPacket();
	}
}
