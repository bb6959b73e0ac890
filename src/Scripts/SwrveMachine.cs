/*
 * Forwards game analytics events to the Swrve SDK through one persistent singleton created in
 * Awake. Named events come either as SwrveEvent instances, whose tutorial flags are also folded
 * into a bitmask saved in PlayerPrefs, or as raw strings; BuildGameplayEvents queues derived event
 * names in memory until SendGameplayEvents sends and clears them. Currency, purchase and IAP
 * methods pass their arguments straight to the SDK. SwrveEvent is a closed set of named instances,
 * each pairing an event name with a tutorial bit or zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SwrveMachine:MonoBehaviour
{
    public static SwrveMachine singleton = null;

    static bool created;
    /// <summary>
    /// Bits of the tutorial steps seen so far, loaded from PlayerPrefs in Awake and saved after
    /// each tutorial event, so progress spans sessions.
    /// </summary>
    int tutorialBitMask;

    /// <summary>
    /// Event names queued by BuildGameplayEvents, held only in memory until SendGameplayEvents.
    /// </summary>
    List<string> gameplayEvents;

    /// <summary>
    /// The first instance keeps itself across scenes and loads the saved mask; any later copy
    /// destroys itself, so the singleton's mask and queue are the only ones.
    /// </summary>
    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            tutorialBitMask = PlayerPrefs.GetInt("TutorialBitMask", 0);
            created = true;
            singleton = this;
            gameplayEvents = new List<string>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    //Called from within the app to send the events externally
    public void SendEvent(SwrveEvent swrveEvent)
    {

        // Any event whose name contains "tutorial." adds its bit. The nine flags from
        // TUTORIAL_START to TUTORIAL_STEP_POWERGLOVE sum to 511, so reaching 511 sends
        // TUTORIAL_END before this event itself; that call adds 0x200, making 1023, so later
        // tutorial events never equal 511 and the end event is sent automatically only once per
        // saved mask.
        if (swrveEvent.getSwrveName().Contains("tutorial."))
        {
            tutorialBitMask |= swrveEvent.getSwrveFlag();
            PlayerPrefs.SetInt("TutorialBitMask", tutorialBitMask);
            if (tutorialBitMask == 511)
            {
                SendEvent(SwrveEvent.TUTORIAL_END);
            }
        }

        

        SwrveComponent.Instance.SDK.NamedEvent(swrveEvent.getSwrveName());

        Debug.Log("Swerve Event " + swrveEvent.getSwrveName() + " sent");
    }

    //Called from within the app to send the events externally
    void SendEvent(String eventString)
    {
        SwrveComponent.Instance.SDK.NamedEvent(eventString);
        Debug.Log("Swerve Event " + eventString + " sent");
    }

    //Called from within the app to send the events externally
    public void SendEvent(String prefix, String name)
    {
        // Joins with a dot, so "store" and "enter" become "store.enter", then uses the raw-string
        // overload.
        SendEvent(prefix + "." + name);
    }

    //Called to send in-game currency events
    public void SendCurrencyGivenEvent(String currencyType, Double amount)
    {
        SwrveComponent.Instance.SDK.CurrencyGiven(currencyType, amount);
    }

    //Called to send in-game item purchase events
    public void SendPurchaseEvent(String item, String currencyType, int cost, int quantity)
    {
        SwrveComponent.Instance.SDK.Purchase(item, currencyType, cost, quantity);
    }

    //Apple IAP event
    public void SendAppleIAPEvent(int quantity, String id, double price, String currency, String receipt)
    {
        SwrveComponent.Instance.SDK.IapApple(quantity, id, price, currency, receipt);
    }

    //Generic IAP event
    public void SendIAPEvent(int quantity, String id, double price, String currency)
    {
        SwrveComponent.Instance.SDK.Iap(quantity, id, price, currency);
    }

    //Called from within the app to send the events with additional payload externally
    public void SendEventWithPayload(SwrveEvent swrveEvent, Dictionary<String, String> payload)
    {

        SwrveComponent.Instance.SDK.NamedEvent(swrveEvent.getSwrveName(), payload);
        Debug.Log("Swerve Event " + swrveEvent.getSwrveName() + " sent");
    }

    /// <summary>
    /// Tests in order: UpgradedAStat is dropped before the Upgrade test could turn it into
    /// gameplay.dAStat_upgraded; a name starting with Use, like UseX, queues gameplay.X_used; one
    /// containing Upgrade queues the text after it, so UpgradeX gives gameplay.X_upgraded; Purchase
    /// or Equip names, except AnyPurchase, get the gameplay. prefix; OpenMysteryBox and AnyPurchase
    /// are queued unchanged; other names are dropped. Any other name shorter than three characters
    /// makes Substring throw.
    /// </summary>
    public void BuildGameplayEvents(String incomingEventName)
    {
        if (incomingEventName == "UpgradedAStat")
        {
        }
        else if (incomingEventName.Substring(0,3) == "Use")
        {
            //Add X used
            gameplayEvents.Add("gameplay."+incomingEventName.Substring(3)+"_used");
        }
        else if (incomingEventName.Contains("Upgrade"))
        {
            //Add X upgraded
            gameplayEvents.Add("gameplay." + incomingEventName.Substring(incomingEventName.IndexOf("Upgrade") + 7) + "_upgraded");
        }
        else if ((incomingEventName.Contains("Purchase") && incomingEventName != "AnyPurchase") || incomingEventName.Contains("Equip"))
        {
            //Add X
            gameplayEvents.Add("gameplay." + incomingEventName);
        }
        else if (incomingEventName == "OpenMysteryBox" || incomingEventName == "AnyPurchase")
        {
            //Just add incomingEventName
            gameplayEvents.Add(incomingEventName);
        }
    }

    /// <summary>
    /// Sends each queued name through the raw-string overload, so tutorial bits are not applied,
    /// then empties the queue.
    /// </summary>
    public void SendGameplayEvents()
    {
        foreach(String eventName in gameplayEvents)
        {
            SendEvent(eventName);
        }
        gameplayEvents.Clear();
    }

    public void SendIAPEvent(PurchasableItem item)
    {
        // The coin test runs first, so an id containing both coin and hammer takes the coin
        // branch.
        if (item.Id.Contains("coin")){
            IapRewards iap = new IapRewards("coin", 10000);
        }
        else if (item.Id.Contains("hammer"))
        {
            IapRewards iap = new IapRewards("hammer", 5);
        }
    }
}

/// <summary>
/// Both constructors are private and the class is sealed, so only the fields below exist. Tutorial
/// events carry one distinct bit each; the rest use the one-argument constructor and keep flag 0.
/// </summary>
public sealed class SwrveEvent
{
    // Valid only when playing the tutorial
    public static readonly SwrveEvent TUTORIAL_START = new SwrveEvent("tutorial.start", 0x00000001);
    public static readonly SwrveEvent TUTORIAL_STEP_SORTING = new SwrveEvent("tutorial.step_sorting", 0x00000002);
    public static readonly SwrveEvent TUTORIAL_STEP_COMBO = new SwrveEvent("tutorial.step_combo", 0x00000004);
    public static readonly SwrveEvent TUTORIAL_STEP_PLUGINPURCHASE = new SwrveEvent("tutorial.step_pluginpurchase", 0x00000008);
    public static readonly SwrveEvent TUTORIAL_STEP_REBOTUPGRADE = new SwrveEvent("tutorial.step_rebotupgrade", 0x00000010);
    public static readonly SwrveEvent TUTORIAL_STEP_COMBOBREAK = new SwrveEvent("tutorial.step_combobreak", 0x00000020);
    public static readonly SwrveEvent TUTORIAL_STEP_OILWIPE = new SwrveEvent("tutorial.step_oilwipe", 0x00000040);
    public static readonly SwrveEvent TUTORIAL_STEP_ICEBREAK = new SwrveEvent("tutorial.step_icebreaK", 0x00000080);
    public static readonly SwrveEvent TUTORIAL_STEP_POWERGLOVE = new SwrveEvent("tutorial.step_powerglove", 0x00000100);
    public static readonly SwrveEvent TUTORIAL_END = new SwrveEvent("tutorial.end", 0x00000200); //511

    // Valid only when playing the game
    public static readonly SwrveEvent GAMEPLAY_START = new SwrveEvent("gameplay.start");
    public static readonly SwrveEvent GAMEPLAY_FINISHED = new SwrveEvent("gameplay.finished");
    public static readonly SwrveEvent GAMEPLAY_MYSTERY_BOX = new SwrveEvent("gameplay.mystery_box");
    public static readonly SwrveEvent GAMEPLAY_BELT_CHANGE = new SwrveEvent("gameplay.belt_change");
    public static readonly SwrveEvent GAMEPLAY_PLUS_FIVE_MULTIPLIER = new SwrveEvent("gameplay.plus_Five_Multiplier");
    public static readonly SwrveEvent GAMEPLAY_COLLECT_DAILY_CHALLENGE = new SwrveEvent("gameplay.collect_daily_challenge");
    public static readonly SwrveEvent GAMEPLAY_COMPLETE_DAILY_CHALLENGE = new SwrveEvent("gameplay.complete_daily_challenge");
    public static readonly SwrveEvent GAMEPLAY_ITEM1USED = new SwrveEvent("gameplay.item1used");

    // Valid only when outside the game
    public static readonly SwrveEvent STORE_ENTER = new SwrveEvent("store.enter");
    public static readonly SwrveEvent STORE_EXIT = new SwrveEvent("store.exit");
    public static readonly SwrveEvent TRIGGER_OPENED_SAFE = new SwrveEvent("trigger.opened_safe");
    public static readonly SwrveEvent TRIGGER_GAME_PAUSED_QUIT = new SwrveEvent("trigger.game_paused_quit");

    // Social events
    public static readonly SwrveEvent SOCIAL_COIN_DUPLICATOR_REQUESTED = new SwrveEvent("social.coin_duplicator.requested");
    public static readonly SwrveEvent SOCIAL_COIN_DUPLICATOR_GIFTED = new SwrveEvent("social.coin_duplicator.gifted");
    public static readonly SwrveEvent SOCIAL_CONNECTED_TO_FACEBOOK = new SwrveEvent("social.connected_to_facebook");
    public static readonly SwrveEvent SOCIAL_COIN_DUPLICATOR_ACCEPTED = new SwrveEvent("social.coin_duplicator.accepted");

    // IAP events
    public static readonly SwrveEvent SWRVE_IAP = new SwrveEvent("swrve.iap");

    private String swrveName;
    private int swrveFlag;

    private SwrveEvent(String swrveName, int swrveFlag)
    {
        this.swrveName = swrveName;
        this.swrveFlag = swrveFlag;
    }

    private SwrveEvent(String swrveName)
    {
        this.swrveName = swrveName;
    }

    public String getSwrveName()
    {
        return swrveName;
    }

    public int getSwrveFlag()
    {
        return swrveFlag;
    }
}
