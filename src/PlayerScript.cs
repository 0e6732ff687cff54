using UnityEngine;

public class PlayerScript : MonoBehaviour
{

	public Transform[] target;
	//access the ramp, it's a set of transformation component but it means it's a position
	public float speed; //speed
	int current;

	//In our Update, we call the MoveTowards but in our case, we are attempt to a lot of movement
	// it is going to be like a list of targeting position


	//************************************************************************************//
	//               IF AT ALL IF THE INDEX OR CURRENT POSITIION != TO LENGTH - 1             //
	//                          CURRENT = Current + 1                                         //
	//************************************************************************************//

	void Update()
	{
		// MoveTowards lands exactly on the target once within one step, so this test ends each
		// leg. After the last target the object holds still. An empty array throws here.
		if (transform.position != target[current].position)
		{
			Vector3 pos = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
			transform.position = pos;
		}
		else if (current != target.Length - 1)
			current = current + 1;
	}

}
