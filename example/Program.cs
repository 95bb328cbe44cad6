// The engine's part: builds the menu scene, runs frames and turns typed lines into taps, the back
// key, the network and game runs; after each line it prints every Text on screen.
using System;
using Core.Events;
using Quests;
using UnityEngine;
using UnityEngine.UI;

GameObject canvas = new GameObject("Canvas");
GameObject menu = new GameObject("Menu");
menu.transform.SetParent(canvas.transform);
menu.AddComponent<MissionHandler>();
MissionEvents.MissionRewarded += amount => Debug.Log("[reward] +" + amount + " coins");
Console.WriteLine("type: click NAME | back | online | offline | play N");
ShowFrames();

string line;
while (null != (line = Console.ReadLine()))
{
    string[] words = line.Trim().Split(' ', 2);
    switch (words[0])
    {
        case "click":
            Button button = GameObject.Find(words.Length > 1 ? words[1] : "")?.GetComponent<Button>();
            if (null != button && button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                Console.WriteLine("no button to tap there");
            }
            break;
        case "back":
            GeneralEvents.SendSystemBackPressedEvent();
            break;
        case "online":
        case "offline":
            Application.internetReachability = words[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            break;
        case "play":
            // A game run away from the menu: the current quest's objective reaches N.
            menu.SetActive(false);
            if (QuestSystem.Instance.GetActiveQuestCount() > 0 && int.TryParse(words[^1], out int value))
            {
                QuestSystem.Instance.GetActiveQuest(0).GetSubQuest(0).GetFirstObjectiveOfType<ObjectiveTargetValue>().AccumulateValue += value;
            }
            menu.SetActive(true);
            break;
    }
    ShowFrames();
}

void ShowFrames()
{
    for (int i = 0; i < 3; i++)
    {
        MonoBehaviour.RunFrame();
    }
    Console.WriteLine("--- screen");
    foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
    {
        Console.WriteLine("  " + text.name + ": " + text.text);
    }
}
