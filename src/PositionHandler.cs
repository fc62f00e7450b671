/*
 * Collects, at start-up, every active scene object carrying one of the tags EnemPos1 to EnemPos25
 * into twenty-five lists, one list per tag number. changePosition then maps the static
 * PlayerMovement.index onto those lists two values at a time and pops one object from the chosen
 * list, so each collected object is handed out at most once. The popped object is stored in
 * tempObj and returned, and it stays there between calls. Start must have run before
 * changePosition is used, because Start is what creates and fills the lists.
 */
using UnityEngine;

public class PositionHandler : MonoBehaviour {

	public int temp;
	/// <summary>
	/// Last object popped by changePosition; it is kept across calls, so an index with no matching
	/// case returns it again.
	/// </summary>
	public GameObject tempObj;

	/// <summary>
	/// List N holds the objects tagged EnemPosN and serves index values 2N-2 and 2N-1 in
	/// changePosition; for example, Wave4Positions serves 6 and 7.
	/// </summary>
	public BetterList<GameObject> Wave1Positions;
	public BetterList<GameObject> Wave2Positions;
	public BetterList<GameObject> Wave3Positions;
	public BetterList<GameObject> Wave4Positions;
	public BetterList<GameObject> Wave5Positions;
	public BetterList<GameObject> Wave6Positions;
	public BetterList<GameObject> Wave7Positions;
	public BetterList<GameObject> Wave8Positions;
	public BetterList<GameObject> Wave9Positions;
	public BetterList<GameObject> Wave10Positions;
	public BetterList<GameObject> Wave11Positions;
	public BetterList<GameObject> Wave12Positions;
	public BetterList<GameObject> Wave13Positions;
	public BetterList<GameObject> Wave14Positions;
	public BetterList<GameObject> Wave15Positions;
	public BetterList<GameObject> Wave16Positions;
	public BetterList<GameObject> Wave17Positions;
	public BetterList<GameObject> Wave18Positions;
	public BetterList<GameObject> Wave19Positions;
	public BetterList<GameObject> Wave20Positions;
	public BetterList<GameObject> Wave21Positions;
	public BetterList<GameObject> Wave22Positions;
	public BetterList<GameObject> Wave23Positions;
	public BetterList<GameObject> Wave24Positions;
	public BetterList<GameObject> Wave25Positions;

	public GameObject[] temparray;
	// Use this for initialization
	void Start () {
		// Replaces any previous lists with empty ones, so the lists contain only what the tag
		// searches below add.
		Wave1Positions = new BetterList<GameObject>();
		Wave2Positions = new BetterList<GameObject>();
		Wave3Positions = new BetterList<GameObject>();
		Wave4Positions = new BetterList<GameObject>();
		Wave5Positions = new BetterList<GameObject>();
		Wave6Positions = new BetterList<GameObject>();
		Wave7Positions = new BetterList<GameObject>();
		Wave8Positions = new BetterList<GameObject>();
		Wave9Positions = new BetterList<GameObject>();
		Wave10Positions = new BetterList<GameObject>();
		Wave11Positions = new BetterList<GameObject>();
		Wave12Positions = new BetterList<GameObject>();
		Wave13Positions = new BetterList<GameObject>();
		Wave14Positions = new BetterList<GameObject>();
		Wave15Positions = new BetterList<GameObject>();
		Wave16Positions = new BetterList<GameObject>();
		Wave17Positions = new BetterList<GameObject>();
		Wave18Positions = new BetterList<GameObject>();
		Wave19Positions = new BetterList<GameObject>();
		Wave20Positions = new BetterList<GameObject>();
		Wave21Positions = new BetterList<GameObject>();
		Wave22Positions = new BetterList<GameObject>();
		Wave23Positions = new BetterList<GameObject>();
		Wave24Positions = new BetterList<GameObject>();
		Wave25Positions = new BetterList<GameObject>();



		// Each tag searched here must be defined in the project's tag list or
		// FindGameObjectsWithTag throws, and inactive objects are not returned. The array is a
		// local that hides the public temparray field, which this method does not fill.
		GameObject[] temparray = GameObject.FindGameObjectsWithTag("EnemPos1");
		// Copies the results in array order; since Pop takes from the end, the last object found
		// is the first one changePosition hands out for this wave.
		for( int i = 0 ; i < temparray.Length; i++)
		{
			Wave1Positions.Add (temparray[i]);
		}

		
		// The same pattern repeats for every remaining tag, each search filling only the list with
		// the matching number; a search that finds nothing leaves that list empty.
		GameObject[] temparray2 = GameObject.FindGameObjectsWithTag("EnemPos2");
		for( int i = 0 ; i < temparray2.Length; i++)
		{
			Wave2Positions.Add (temparray2[i]);
		}
		GameObject[] temparray3 = GameObject.FindGameObjectsWithTag("EnemPos3");
		for( int i = 0 ; i < temparray3.Length; i++)
		{
			Wave3Positions.Add (temparray3[i]);
		}
		GameObject[] temparray4 = GameObject.FindGameObjectsWithTag("EnemPos4");
		for( int i = 0 ; i < temparray4.Length; i++)
		{
			Wave4Positions.Add (temparray4[i]);
		}
		GameObject[] temparray5 = GameObject.FindGameObjectsWithTag("EnemPos5");
		for( int i = 0 ; i < temparray5.Length; i++)
		{
			Wave5Positions.Add (temparray5[i]);
		}
		GameObject[] temparray6 = GameObject.FindGameObjectsWithTag("EnemPos6");
		for( int i = 0 ; i < temparray6.Length; i++)
		{
			Wave6Positions.Add (temparray6[i]);
		}
		GameObject[] temparray7 = GameObject.FindGameObjectsWithTag("EnemPos7");
		for( int i = 0 ; i < temparray7.Length; i++)
		{
			Wave7Positions.Add (temparray7[i]);
		}
		GameObject[] temparray8 = GameObject.FindGameObjectsWithTag("EnemPos8");
		for( int i = 0 ; i < temparray8.Length; i++)
		{
			Wave8Positions.Add (temparray8[i]);
		}
		GameObject[] temparray9 = GameObject.FindGameObjectsWithTag("EnemPos9");
		for( int i = 0 ; i < temparray9.Length; i++)
		{
			Wave9Positions.Add (temparray9[i]);
		}
		GameObject[] temparray10 = GameObject.FindGameObjectsWithTag("EnemPos10");
		for( int i = 0 ; i < temparray10.Length; i++)
		{
			Wave10Positions.Add (temparray10[i]);
		}
		GameObject[] temparray11 = GameObject.FindGameObjectsWithTag("EnemPos11");
		for( int i = 0 ; i < temparray11.Length; i++)
		{
			Wave11Positions.Add (temparray11[i]);
		}
		GameObject[] temparray12 = GameObject.FindGameObjectsWithTag("EnemPos12");
		for( int i = 0 ; i < temparray12.Length; i++)
		{
			Wave12Positions.Add (temparray12[i]);
		}
		GameObject[] temparray13 = GameObject.FindGameObjectsWithTag("EnemPos13");
		for( int i = 0 ; i < temparray13.Length; i++)
		{
			Wave13Positions.Add (temparray13[i]);
		}
		GameObject[] temparray14 = GameObject.FindGameObjectsWithTag("EnemPos14");
		for( int i = 0 ; i < temparray14.Length; i++)
		{
			Wave14Positions.Add (temparray14[i]);
		}
		GameObject[] temparray15 = GameObject.FindGameObjectsWithTag("EnemPos15");
		for( int i = 0 ; i < temparray15.Length; i++)
		{
			Wave15Positions.Add (temparray15[i]);
		}
		GameObject[] temparray16 = GameObject.FindGameObjectsWithTag("EnemPos16");
		for( int i = 0 ; i < temparray16.Length; i++)
		{
			Wave16Positions.Add (temparray16[i]);
		}
		GameObject[] temparray17 = GameObject.FindGameObjectsWithTag("EnemPos17");
		for( int i = 0 ; i < temparray17.Length; i++)
		{
			Wave17Positions.Add (temparray17[i]);
		}
		GameObject[] temparray18 = GameObject.FindGameObjectsWithTag("EnemPos18");
		for( int i = 0 ; i < temparray18.Length; i++)
		{
			Wave18Positions.Add (temparray18[i]);
		}
		GameObject[] temparray19 = GameObject.FindGameObjectsWithTag("EnemPos19");
		for( int i = 0 ; i < temparray19.Length; i++)
		{
			Wave19Positions.Add (temparray19[i]);
		}
		GameObject[] temparray20 = GameObject.FindGameObjectsWithTag("EnemPos20");
		for( int i = 0 ; i < temparray20.Length; i++)
		{
			Wave20Positions.Add (temparray20[i]);
		}
		GameObject[] temparray21 = GameObject.FindGameObjectsWithTag("EnemPos21");
		for( int i = 0 ; i < temparray21.Length; i++)
		{
			Wave21Positions.Add (temparray21[i]);
		}
		GameObject[] temparray22 = GameObject.FindGameObjectsWithTag("EnemPos22");
		for( int i = 0 ; i < temparray22.Length; i++)
		{
			Wave22Positions.Add (temparray22[i]);
		}
		GameObject[] temparray23 = GameObject.FindGameObjectsWithTag("EnemPos23");
		for( int i = 0 ; i < temparray23.Length; i++)
		{
			Wave23Positions.Add (temparray23[i]);
		}
		GameObject[] temparray24 = GameObject.FindGameObjectsWithTag("EnemPos24");
		for( int i = 0 ; i < temparray24.Length; i++)
		{
			Wave24Positions.Add (temparray24[i]);
		}
		// EnemPos25 is the last tag searched; another wave needs a new field, a search here and
		// two more switch cases.
		GameObject[] temparray25 = GameObject.FindGameObjectsWithTag("EnemPos25");
		for( int i = 0 ; i < temparray25.Length; i++)
		{
			Wave25Positions.Add (temparray25[i]);
		}

	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Picks a list from PlayerMovement.index and pops one object from it, returning the popped
	/// object, or the previous tempObj when the index is outside 0 to 49.
	/// </summary>
	public GameObject changePosition()
	{
		// Index values pair up: index i uses list i / 2 + 1 by integer division. Trace: index 7
		// gives 7 / 2 + 1 = 4, so Wave4Positions is popped; indexes 0 and 1 both give list 1.
		switch (PlayerMovement.index)
		{
		case (0):
		{
			// Pop removes the object, so repeated calls with values that map to the same list walk
			// through its remaining objects and never return one twice.
			tempObj =Wave1Positions.Pop();
			break;
		}

		case (1):
		{
			tempObj = Wave1Positions.Pop();
			break;
		}

		case (2):
		{
			tempObj = Wave2Positions.Pop();
			break;
		}
		case (3):
		{
			tempObj =Wave2Positions.Pop ();
			break;
		}
		case (4):
		{
			tempObj = Wave3Positions.Pop();
			break;
		}
		case (5):
		{
			tempObj = Wave3Positions.Pop();
			break;
		}
		case (6):
		{
			tempObj = Wave4Positions.Pop();
			break;
		}
		case (7):
		{
			tempObj = Wave4Positions.Pop();
			break;
		}
		case (8):
		{
			tempObj =Wave5Positions.Pop();
			break;
		}
		case (9):
		{
			tempObj = Wave5Positions.Pop();
			break;
		}
		// From index 10 on, the pattern continues unchanged: the even value of each pair and the
		// odd value after it pop the same list.
		case (10):
		{
			tempObj = Wave6Positions.Pop();
			break;
		}
		case (11):
		{
			tempObj = Wave6Positions.Pop();
			break;
		}
		case (12):
		{
			tempObj = Wave7Positions.Pop();
			break;
		}
		
		case (13):
		{
			tempObj = Wave7Positions.Pop();
			break;
		}	
		case (14):
		{
			tempObj = Wave8Positions.Pop();
			break;
		}
		case (15):
		{
			tempObj = Wave8Positions.Pop();
			break;
		}
		case (16):
		{
			tempObj = Wave9Positions.Pop();
			break;
		}
		case (17):
		{
			tempObj = Wave9Positions.Pop();
			break;
		}
		case (18):
		{
			tempObj = Wave10Positions.Pop();
			break;
		}
		case (19):
		{
			tempObj = Wave10Positions.Pop();
			break;
		}
		// Indexes 20 and 21 both map to Wave11Positions, since 20 / 2 + 1 = 11.
		case (20):
		{
			tempObj = Wave11Positions.Pop();
			break;
		}
			
		case (21):
		{
			tempObj = Wave11Positions.Pop();
			break;
		}
		case (22):
		{
			tempObj = Wave12Positions.Pop();
			break;
		}
			
		case (23):
		{
			tempObj = Wave12Positions.Pop();
			break;
		}
		case (24):
		{
			tempObj = Wave13Positions.Pop();
			break;
		}
		case (25):
		{
			tempObj = Wave13Positions.Pop();
			break;
		}
		case (26):
		{
			tempObj = Wave14Positions.Pop();
			break;
		}
		case (27):
		{
			tempObj = Wave14Positions.Pop();
			break;
		}
		case (28):
		{
			tempObj = Wave15Positions.Pop();
			break;
		}
		case (29):
		{
			tempObj = Wave15Positions.Pop();
			
			break;
		}
		// Indexes 30 and 31 share Wave16Positions, so two draws from these values take two
		// different objects from that list.
		case (30):
		{
			tempObj = Wave16Positions.Pop();
			
			break;
		}
		case (31):
		{
			tempObj = Wave16Positions.Pop();
			
			break;
		}
		case (32):
		{
			tempObj = Wave17Positions.Pop();
			
			break;
		}
	
		case (33):
		{
			tempObj = Wave17Positions.Pop();
			
			break;
		}
		case (34):
		{
			tempObj = Wave18Positions.Pop();
			
			break;
		}
		
		case (35):
		{
			tempObj = Wave18Positions.Pop();
			
			break;
		}
		case (36):
		{
			tempObj = Wave19Positions.Pop();
			
			break;
		}
		
		case (37):
		{
			tempObj = Wave19Positions.Pop();
			
			break;
		}
		// Indexes 38 and 39 give 38 / 2 + 1 = 20, the list for tag EnemPos20.
		case (38):
		{
			tempObj = Wave20Positions.Pop();
			break;
		}
		
		case (39):
		{
			tempObj = Wave20Positions.Pop();
			
			break;
		}
		case (40):
		{
			tempObj = Wave21Positions.Pop();
			
			break;
		}

		case (41):
		{
			tempObj = Wave21Positions.Pop();
			
			break;
		}
		case (42):
		{
			tempObj = Wave22Positions.Pop();
			
			break;
		}

		case (43):
		{
			tempObj = Wave22Positions.Pop();
			
			break;
		}	
		case (44):
		{
			tempObj = Wave23Positions.Pop();
			
			break;
		}
		
		case (45):
		{
			tempObj = Wave23Positions.Pop();
			
			break;
		}
		case (46):
		{
			tempObj = Wave24Positions.Pop();
			
			break;
		}
		
		case (47):
		{
			tempObj = Wave24Positions.Pop();
			
			break;
		}
		// Indexes 48 and 49 are the last handled values and share Wave25Positions, the list for
		// tag EnemPos25.
		case (48):
		{
			tempObj = Wave25Positions.Pop();
			
			break;
		}
		
		case (49):
		{
			tempObj = Wave25Positions.Pop();
			
			break;
		}
		// Any other index, including negatives and 50 or more, pops nothing and leaves tempObj as
		// it was, so the caller gets the last returned object again, or whatever tempObj held
		// before any pop.
		default:
			break;
		}
		// Returns the same reference stored in tempObj, so the field and the caller see the same
		// object until the next successful pop.
		return tempObj;
	}

}
