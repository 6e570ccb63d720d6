/*
 * One scenario command: run it, poll for its end, destroy it.
 */
namespace elteRo.AdvSystem {
	public interface ICommand {
		void doCommand ();
		bool isEnd ();
		void DestroyCommand ();
	}
}
