/*
 * Declares tutorial progress: names of passed tutorials, an integer state per tutorial, and
 * serialization to and from a string.
 */
namespace com.telrania.dice.legends.model.ftue
{
	using System.Collections.Generic;

	public interface ITutorialState
	{
		IEnumerable<string> PassedTutorials { get; }

		IDictionary<string, int> ActiveTutorialState { get; }

		void PassTutorial(string tutorialName);

		void Deserialize(string data);

		string Serialize();
	}
}
