/*
 * Declares tutorial screen locking, saving and loading of checkpoints by state name hash, and
 * completion events.
 */
using System;

namespace com.telrania.zonk.king.view.ftue
{
public interface ITutorialController
{
	event Action<int> CheckpointReached;
	event Action Completed;

	void LockScreen();
	void UnlockScreen();

	void SaveCheckpoint(int stateNameHash);
	void LoadCheckpoint(int stateNameHash);

	void Complete();
}
}
