using EpicToonFX;
using UnityEngine;
namespace EpicToonFX
{
	public class ETFXRotation : MonoBehaviour {

		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;

		//If you would like the object to rotate locally or world oriented to its parent
		public enum spaceEnum{
			Local,
			World
		}


		public spaceEnum rotateSpace;




		void Start() {

		}




		void Update () {

			//Rotate local to its parent
			if(rotateSpace == spaceEnum.Local){
				// Scaling by frame time keeps the turn rate in degrees per second: (0,90,0) makes
				// a quarter turn each second.
				transform.Rotate(rotateVector * Time.deltaTime);
			}

			//Rotate world to global space
			if(rotateSpace == spaceEnum.World){
				transform.Rotate(rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
