using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BossManager : MonoBehaviour {

	public List<float> hitPoints = new List<float>();
	public List<Transform> targetsList = new List<Transform>();
	public Slider bossHealth;

	private MusicManager _musicManager;

	//Cache the music manager, assign critical points, set health slider value
	void Start () {

		// Requires a scene object named "_MusicManager" that has a MusicManager component.
		_musicManager =  GameObject.Find("_MusicManager").GetComponent<MusicManager>();
		_musicManager.SetMusicType(MusicManager.MusicType.Boss);
		_musicManager.PlayRandomClip();
		AssignCriticalPoints();

		if(bossHealth != null){
			// The maximum is the sum of the starting hit points. For example, three points of 50
			// each give 150.
			bossHealth.maxValue = TotalHealth();
		}
	}

	// FixedDelta for smoother mobile rendering ( better for vectors )
	void FixedUpdate () {

		//Check if there are any Transforms in targetsList
		if(targetsList.Count > 0){

			// Runs first, so the loop below never reads a destroyed or dead entry.
			RemoveZeroHitPoints(); //Remove from Lists where HP == 0
			
			// hitPoints and targetsList are parallel lists, so index i must refer to the same
			// point in both.
			for (int i = hitPoints.Count -1; i > -1; i--)
			{
				//Check if there are any critical points remaining
				
				
				if(targetsList[i] != null  )
				{
					//Point hasn't been destroyed, get each target's hitpoints
					Target t = targetsList[i].GetComponent<Target>();
					
					if(t != null ){
						hitPoints[i] = t.GetHealth();
					}
					//else key has been destroyed
				}
				//else key has been destroyed
			}
			
			//Redraw the UI each time the HP of anything changes
			DrawHealthUI();

			// Reached only in the frame when the last point is removed. After that the outer Count
			// check stops all work, so Kill runs once.
			if(targetsList.Count == 0){
				
				//Cache this gameObject Target.cs
				Target target = gameObject.GetComponent<Target>();
				_musicManager.SetMusicType(MusicManager.MusicType.Normal);
				_musicManager.PlayRandomClip();
				// Needs a Target component on the boss object itself.
				target.Kill();
			}
		}
	}

	void DrawHealthUI(){

		if(bossHealth != null){
			bossHealth.value = TotalHealth();
		}
	}

	float TotalHealth (){
		//Calculate total health
		float t = 0;
		foreach(float f in hitPoints)
		{
			t += f;
		}
		return t;
	}
	
	//get child Transform for objects with a Target.cs and tag == Target, cache it and add to the list
	void AssignCriticalPoints(){
		//Cache the child Transforms
		Transform[] children = gameObject.GetComponentsInChildren<Transform>();
		
		for(int i = 0; i < children.Length; i++)
		{
			//If target is a child transform and has the tag target, add it to the list
			if(children[i].tag == "Target"){
				
				Target t = children[i].GetComponent<Target>();
				
				//Important not to use CompareTag here, want Ally / Hostile enum specifically.
				if(t != null && t.basicParameters.type == Target.Type.Hostile){
					
					//Cache the Target components health
					float initialHealth = children[i].GetComponent<Target>().GetHealth();
					//Add the target to the global list;
					TargetsManager.AddTarget(children[i].gameObject);
					//Add our target to the local targetList
					targetsList.Add(children[i]);
					//Add the targets health to the hitPoints list
					hitPoints.Add(initialHealth);
				}
			}
		}
	}
	
	//Remove from the List everything with 0 or less HP
	public void RemoveZeroHitPoints()
	{
		// Iterates in reverse so that RemoveAt never shifts entries that have not been visited
		// yet.
		for (int i = hitPoints.Count-1; i > -1; i--) { //reversed for loop

			// A destroyed Transform compares equal to null in Unity, so its entry is dropped from
			// both lists.
			if(hitPoints[i] <= 0 || targetsList[i] == null){
				hitPoints.RemoveAt(i);
				targetsList.RemoveAt(i);
			}
		}
	}
}
