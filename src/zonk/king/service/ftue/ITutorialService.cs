/*
 * Declares tutorial progress by name: a passed flag, an integer state read through a
 * bool-returning lookup, and loading with a completion callback.
 */
using System;

namespace com.telrania.zonk.king.service.ftue
{
    public interface ITutorialService
    {
        bool IsPassed(string tutorialName);
        void PassTutorial(string tutorialName);
        bool GetTutorialState(string tutorialName, out int tutorialState);
        void SetTutorialState(string tutorialName, int tutorialState);

        void LoadTutorialState(Action onComplete);
    }
}
