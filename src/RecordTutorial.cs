/*
 * Sends tutorial analytics events and ends at once. An initiate event stores the start time in
 * SecurePrefs. A complete event for a step only records the time in a static per-step map the
 * first time; later times report the seconds since then, along with the step and control type.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordTutorial : AbstractTutorial {

	public AnalyticsEvent eventKey;
	public string tutorialStep;
	
	/// <summary>
	/// Static, so the map is shared by all instances for the life of the process.
	/// </summary>
	private static Dictionary<string, double> startTimestamp = new Dictionary<string, double>();
	
	public override void OnStart(){
		switch(eventKey){
		case AnalyticsEvent.tutorial_initiate:
			SecurePrefs.SetFloat("tutorial_start_timestamp", (float)DateTimeUtil.CurrentUnix);
			WelleFen.RecordCustom(eventKey);
			break;
		case AnalyticsEvent.tutorial_complete:
			if(RecordTutorial.startTimestamp.ContainsKey(tutorialStep)){
				double timestamp = (double)DateTimeUtil.CurrentUnix;
				string control;
				if(ControlScheme.GetControlString().Equals("Button")){
					control = "control_button";
				} else {
					control = "control_touch";
				}
				WelleFen.RecordCustom(eventKey,
					new AnalyticsParam[]{ AnalyticsParam.tutorial_time_spent, AnalyticsParam.tutorial_step, AnalyticsParam.control_type },
					new object[]{ (int)(timestamp - RecordTutorial.startTimestamp[tutorialStep]), tutorialStep, control });
			} else {
				RecordTutorial.startTimestamp.Add(tutorialStep, (double)DateTimeUtil.CurrentUnix);
			}
			break;
		}
		
		OnEnd();
	}
	
	public override void OnUpdate(){}
}
