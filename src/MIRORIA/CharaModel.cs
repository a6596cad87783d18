/*
 * Holds a character's number, type and current State; a new model starts in Wait with TargetNumber
 * set to -1.
 */
using UnityEngine;

namespace MIRORIA
{
	namespace MyPage
	{
		public class CharaModel {
			public int Number { get; private set; }
			public int TargetNumber { get; set; }
			public CharaType Type { get; private set; }
			public State State { get; set;}

			
			public CharaModel(int no, CharaType _type) {
				Number = no;
				TargetNumber = -1;
				Type = _type;
				State = State.Wait;
			}

		}
	}
}
