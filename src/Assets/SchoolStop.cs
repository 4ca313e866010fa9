/*
 * When PassagersExit is called, copies the bus's passenger count and reports it with OutPassagers
 * and AllDone to the MAIN object. Update then spawns that many passengers beside random bus doors
 * and sends each to the school through GoToTarget.
 */
using UnityEngine;

public class SchoolStop : MonoBehaviour
{
	
	private GameObject main;
	public GameObject[] passagers;
	
	public GameObject[] doors;
	
	public GameObject school;
	
	public int PassagerCount;
	
	public bool ready_to_go = false;
	
	void Start ()
	{
		main = GameObject.FindGameObjectWithTag ("MAIN");
		
		doors = GameObject.FindGameObjectsWithTag ("BusDoor");
		
		PassagerCount = 0;
	}
	
	void Update ()
	{
		// The loop empties the count in one frame, so all passengers appear at once.
		while (PassagerCount > 0) {
			
			// The integer overload excludes the maximum, so each offset is -2, -1, 0 or 1.
			float offx = Random.Range (-2, 2);
			float offz = Random.Range (-2, 2);
				
			GameObject passager = passagers [Random.Range (0, passagers.Length)];
			Vector3 door = doors [Random.Range (0, doors.Length)].transform.position;
			
			
			Vector3 start = new Vector3 (door.x + offx, door.y, door.z + offz);
			GameObject newPassager = Instantiate (passager, start, Quaternion.identity) as GameObject;
			// Instantiate appends "(Clone)" to the name, so the prefab name is put back.
			newPassager.name = passager.name;
			Passager pass = newPassager.GetComponent<Passager> ();
			pass.GoToTarget (school);
			
			PassagerCount--;
	
		}
	}
	
	public void PassagersExit ()
	{
		
		GameObject bus = GameObject.FindGameObjectWithTag ("MainBus");
		BusController BusController = bus.GetComponent<BusController> ();
		PassagerCount = BusController.PassagerCount;
		main.SendMessage ("OutPassagers", PassagerCount);
		main.SendMessage ("AllDone");
	
		
	}
	
}
