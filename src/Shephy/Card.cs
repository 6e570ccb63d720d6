/*
 * Defines the two card kinds. A sheep card has a rank from ONE to THOUSAND, or NON for none, and
 * NUM holds each rank's value in enum order. An event card has a Type.
 */
namespace Shephy
{
	public class CardSheep
	{
		public enum Group { ONE, THREE, TEN, THIRTY, HUNDRED, THREE_HUNDRED, THOUSAND, NON }
		static readonly int[] NUM = { 1, 3, 10, 30, 100, 300, 1000, 0 };

		public Group group = Group.NON;
		public int designNo;

		public static int getNum(Group group){
			return NUM[(int)group];
		}

		// 値を超えない最大のランク
		public static Group getGroup(int num){
			Group g = Group.NON;
			// The loop stops at the first value above num. For 45 it passes ONE, THREE, TEN and
			// THIRTY, then stops at HUNDRED and returns THIRTY. Below 1 the loop never runs and
			// the result is NON.
			for(int i = 0; i < (int)Group.NON && NUM[i] <= num; i++){ g = (Group)i; }
			return g;
		}
	}

	public class CardEvent
	{
		public enum Type {
			EMPTY = 0, BE_FRUITFUL, MULTIPLY, FILL_THE_EARTH, DOMINION, FLOURISH, GOLDEN_HOOVES, FALLING_RACK, WOLVES, LIGHTNING,
			STORM, METEOR, SHEPHION, PLAGUE, CROWDING, SLUMP, SHEEP_DOG, PLANNING_SHEEP, ALL_PURPOSE_SHEEP, INSPIRATION, MUTTON,
			EFECT = BE_FRUITFUL, INTIMACY_UP = DOMINION
		}

		public Type type;
		public int designNo;
	}
}
