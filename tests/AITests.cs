/*
 * Boots a match and watches its AI sharks, either under their own trees or under small trees built
 * here. Time only moves through Do("wait n") commands. Seq, Sel and Act build nodes, and Run puts
 * a built tree on a shark in place of its own. Gate puts a condition ahead of a food search, so a
 * non-null $Found read through Found shows that the condition let the sequence reach the search.
 * Duel leaves only the master and one AI, with chosen growth levels, distance and flee/seek odds.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Tasks.Conditions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The AI sharks' tree in a match, and the behaviour-tree tasks.</summary>
public class AITests : GameTest
{
    /// <summary>
    /// The parameter is bound to a blackboard variable by name alone, so the name must match the
    /// one later written with SetValue or read with GetValue.
    /// </summary>
    static BBParameter<T> Var<T>(string name) { return new BBParameter<T> { name = name }; }
    static ActionNode Act(ActionTask task) { return new ActionNode { action = task }; }
    static Sequence Seq(params BTNode[] children) { return new Sequence { children = children.ToList() }; }
    static Selector Sel(params BTNode[] children) { return new Selector { children = children.ToList() }; }

    /// <summary>A condition gating a search that writes the nearest food into $Found.</summary>
    static BTNode Gate(ConditionTask condition)
    {
        // Mask 512 is bit 9, and DataTests checks that every food fish sits on layer 9. With a
        // 5000 radius the search should find some food, so $Found stays null only while the
        // condition fails.
        return Seq(new ConditionNode { condition = condition }, Act(new SearchClosetObject { SaveCloest = Var<GameObject>("Found"), radius = 5000f, layerMask = 512 }));
    }

    /// <summary>Runs a tree built here on an AI shark of the match, in place of its own tree.</summary>
    static BehaviourTreeOwner Run(Player ai, BTNode root)
    {
        // The shark's own tree is switched off so it does not steer the same shark alongside the
        // test tree. Several Run calls on one shark each add a separate owner with its own
        // blackboard.
        ai.GetComponent<BehaviourTreeOwner>().enabled = false;
        var owner = ai.gameObject.AddComponent<BehaviourTreeOwner>();
        // The new owner is enabled only after its graph and prime node are assigned, so it starts
        // with the tree in place.
        owner.enabled = false;
        owner.graph = ScriptableObject.CreateInstance<BehaviourTree>();
        owner.graph.primeNode = root;
        owner.enabled = true;
        return owner;
    }

    static GameObject Found(BehaviourTreeOwner owner) { return owner.blackboard.GetValue<GameObject>("Found"); }

    /// <summary>Leaves the master and one AI with its own AI config; the other AIs are removed.</summary>
    Player Duel(int aiLevel, int masterLevel, float distance, AIConfig config)
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        // ToList copies the other sharks first, so the loop does not enumerate the dictionary
        // while their objects are destroyed.
        foreach (var other in GameManager.Instance.Dic_Player.Values.Where(p => p != ai && p != Player.Instance).ToList())
            Object.DestroyImmediate(other.gameObject);
        ai.m_Data.aiConfig = config;
        Grow(ai, aiLevel);
        Grow(Player.Instance, masterLevel);
        // The AI is put on the sea's centre side of the master, so the side walls leave room to flee.
        ai.transform.position = Player.Instance.transform.position + Vector3.right * (Player.Instance.transform.position.x > 0 ? -distance : distance);
        return ai;
    }

    /// <summary>
    /// Instantiate clones the loaded asset, so the changed odds reach only this duel's AI. Odds of
    /// 100 make a roll pass, and 0 makes it fail, as the seek test's CanSeek check shows.
    /// </summary>
    static AIConfig Config(int fleeOdds, int seekOdds)
    {
        var config = Object.Instantiate(Resources.Load<AIConfig>("AI/AI Normal"));
        config.FleeOdds = fleeOdds;
        config.SeekOdds = seekOdds;
        return config;
    }

    [Fact]
    public void AISharksMoveEatSmallerFoodAndUseAConfigOfTheirLevelsGroup()
    {
        Boot();
        StartMatch();
        var gm = GameManager.Instance;
        var ais = gm.Dic_Player.Values.Where(p => p.m_Type == PlayerType.AI).ToList();
        var start = ais.Select(p => p.transform.position).ToList();
        Player.Instance.m_Data.AddScore(100000);
        Do("wait 8");
        // Every AI's config must be one of the configs listed in the game's AI group data.
        Assert.All(ais, ai => Assert.Contains(gm.AIGroupConfigData.Configs, w => w.Config == ai.m_Data.aiConfig));
        // Where and start share the order of ais, so index i pairs each shark with its own start.
        // The null check skips sharks destroyed during the 8 s. At least 6 must have moved more
        // than 100 units.
        Assert.True(ais.Where((ai, i) => ai != null && (ai.transform.position - start[i]).magnitude > 100).Count() >= 6);
        Assert.True(ais.Count(ai => ai.m_Data.ScoreTotal > 0) >= 5);
    }

    [Fact]
    public void ASmallerSharkFleesABiggerOneWhenItsRollAllows()
    {
        // AI level 0 against master level 3, 250 apart. After 4 s the AI must target the master,
        // be allowed to flee, and be more than 500 away, double the start distance.
        var ai = Duel(0, 3, 250, Config(100, 100));
        Do("wait 4");
        Assert.Same(Player.Instance.gameObject, ai.GetComponent<BehaviourTreeOwner>().blackboard.GetValue<GameObject>("TargetPlayer"));
        Assert.True(ai.CanFlee);
        Assert.True((ai.transform.position - Player.Instance.transform.position).magnitude > 500);
    }

    [Fact]
    public void ABiggerSharkHuntsASmallerOneWhenItsRollAllows()
    {
        // Levels reversed, 300 apart, with both rolls sure. Within 3 s the master is gone, so
        // Unity's == reports Player.Instance as null, and the AI's data is recorded as the killer.
        var ai = Duel(3, 0, 300, Config(100, 100));
        Do("wait 3");
        Assert.True(Player.Instance == null);
        Assert.Same(ai.m_Data, GameManager.Instance.KillMasterData);
    }

    [Fact]
    public void ABiggerSharkLetsTheSmallerOneBeWhenItsSeekRollFails()
    {
        // Seek odds of 0 make the seek roll fail, so after 0.5 s the AI has no target and the
        // master is still alive.
        var ai = Duel(3, 0, 300, Config(100, 0));
        Do("wait 0.5");
        Assert.False(ai.CanSeek);
        Assert.Null(ai.GetComponent<BehaviourTreeOwner>().blackboard.GetValue<GameObject>("TargetPlayer"));
        Assert.True(Player.Instance != null);
    }

    [Fact]
    public void ARunningWanderStopsWhenAnEarlierBranchSucceeds()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        Grow(ai, 4);
        // The selector tries the tag check first. While $Target is unset that check fails, so the
        // selector falls through to FishWander.
        var owner = Run(ai, Sel(new ConditionNode { condition = new CheckObjectTag { Object = Var<GameObject>("Target"), targetTag = "Fish" } }, Act(new FishWander())));
        // The wander sets a new random heading, and the animation speed to match, every 1-4 s.
        var animator = ai.GetComponentInChildren<Animator>();
        // Distinct animator speeds sampled once a second for 8 s; more than one value shows that
        // the wander kept choosing new headings.
        var speeds = new HashSet<float>();
        for (int i = 0; i < 8; i++)
        {
            Do("wait 1");
            speeds.Add(animator.speed);
        }
        Assert.True(speeds.Count > 1);

        // A Fish-tagged marker makes the first branch succeed, so the selector stops the running
        // wander. The speed read 0.1 s later must then hold for 6 s, longer than any 1-4 s wander
        // interval.
        owner.blackboard.SetValue("Target", new GameObject("Marker") { tag = "Fish" });
        Do("wait 0.1");
        var speed = animator.speed;
        Do("wait 6");
        Assert.Equal(speed, animator.speed);
    }

    [Fact]
    public void ATaskWhoseRequiredTargetIsDestroyedFailsAndTheNextBranchRuns()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        var prey = Food(4);
        // DebugCondition without invert passes (see the utility test), so the second branch writes
        // $Found only after FishSeek stops running and fails.
        var owner = Run(ai, Sel(Act(new FishSeek { target = Var<GameObject>("Prey") }), Gate(new DebugCondition())));
        owner.blackboard.SetValue("Prey", prey.gameObject);
        Do("wait 0.5");
        Assert.Null(Found(owner));
        var toPrey = (prey.transform.position - ai.EatPosition).normalized;
        // A dot product above 0.9 keeps the move direction within about 26 degrees of the line
        // from the mouth to the prey.
        Assert.True(Vector3.Dot(ai.CurrentMoveDir.normalized, toPrey) > 0.9f);
        // The Unity Destroy is deferred, so the check comes 0.2 s later, after the seek has failed
        // on the missing target.
        Object.Destroy(prey.gameObject);
        Do("wait 0.2");
        Assert.NotNull(Found(owner));
    }

    [Fact]
    public void EventConditionsAnswerTrueOnceWhenTheirEventArrives()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        var button = new GameObject("Test Button").AddComponent<Button>();
        var clicked = Run(ai, Gate(new ButtonClicked { button = button }));
        var evented = Run(ai, Gate(new CheckEvent { eventName = "Go" }));
        var valued = Run(ai, Gate(new CheckEventValue<int> { eventName = "go", value = 3 }));
        ai.gameObject.AddComponent<Collider2D>();
        var mouse = Run(ai, Gate(new CheckMouseClick2D { checkType = ParadoxNotion.MouseClickEvent.MouseUp }));
        var owners = new[] { clicked, evented, valued, mouse };
        Do("wait 0.2");
        Assert.All(owners, o => Assert.Null(Found(o)));

        // The first round checks four cases. Sending "GO" still satisfies a check on "Go", so the
        // comparison ignores case. The value 2 does not match the expected 3, and OnMouseDown does
        // not satisfy a MouseUp check.
        button.Press();
        evented.SendEvent("GO");
        valued.SendEvent("go", 2);
        ai.SendMessage("OnMouseDown");
        Do("wait 0.1");
        Assert.NotNull(Found(clicked));
        Assert.NotNull(Found(evented));
        Assert.Null(Found(valued));
        Assert.Null(Found(mouse));

        // Clearing $Found shows that conditions that fired before answer false without a new
        // event, while the valued and mouse gates now fire on their matching events.
        foreach (var o in owners) o.blackboard.SetValue("Found", null);
        valued.SendEvent("go", 3);
        ai.SendMessage("OnMouseUp");
        Do("wait 0.2");
        Assert.Null(Found(clicked));
        Assert.Null(Found(evented));
        Assert.NotNull(Found(valued));
        Assert.NotNull(Found(mouse));
    }

    [Fact]
    public void BlackboardAndUtilityConditionsCheckWhatTheirSummariesSay()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        var fish = Food(0).gameObject;
        // The fish is on layer 9, inside mask 512 but not mask 256, so only the first gate passes.
        var layer = Run(ai, Gate(new CheckObjectLayer { Object = Var<GameObject>("Object"), targetLayer = new LayerMask { value = 512 } }));
        var otherLayer = Run(ai, Gate(new CheckObjectLayer { Object = Var<GameObject>("Object"), targetLayer = new LayerMask { value = 256 } }));
        var setNull = Run(ai, Gate(new CheckTargetPlayerSetNull { target = Var<GameObject>("Object") }));
        var always = Run(ai, Gate(new DebugCondition()));
        var never = Run(ai, Gate(new DebugCondition { invert = true }));
        var sure = Run(ai, Gate(new Probability { probability = 1f }));
        // A 1 s timeout is still false at 0.5 s and true after the further 1 s wait, 1.5 s in all.
        var timeout = Run(ai, Gate(new Timeout { timeout = 1f }));
        foreach (var o in new[] { layer, otherLayer }) o.blackboard.SetValue("Object", fish);
        setNull.blackboard.SetValue("Object", Player.Instance.gameObject);
        Do("wait 0.5");
        Assert.NotNull(Found(layer));
        Assert.Null(Found(otherLayer));
        Assert.NotNull(Found(always));
        Assert.Null(Found(never));
        Assert.NotNull(Found(sure));
        Assert.Null(Found(timeout));
        Assert.Null(Found(setNull));

        ai.CheckCanSeekPlayer(0);
        Do("wait 1");
        Assert.NotNull(Found(timeout));
        Assert.NotNull(Found(setNull));
    }

    [Fact]
    public void TheSearchesFindTheNearestSmallerFoodAndTheNearestOtherShark()
    {
        Boot();
        StartMatch();
        var ai = FirstAI();
        // Moving the shark to y 5000 keeps other food out of range. The tier-1 fish at 30 is
        // nearer than both tier-0 fish yet is never returned, because it is not smaller food. With
        // radius 100 the fish at 50 wins, or the one at 80 when 50 is excluded. With radius 40
        // nothing qualifies.
        ai.transform.position = new Vector3(0, 5000, 0);
        Tier(1).SetActive(true);
        var near = Food(0);
        var next = Tier(0).GetComponentsInChildren<FishUnit>().First(f => f != near);
        near.transform.position = ai.transform.position + Vector3.right * 50;
        next.transform.position = ai.transform.position + Vector3.right * 80;
        Food(1).transform.position = ai.transform.position + Vector3.right * -30;
        Assert.Same(near.gameObject, SearchClosetObject.SearchClosetFish(ai, 100, 512, null));
        Assert.Same(next.gameObject, SearchClosetObject.SearchClosetFish(ai, 100, 512, near));
        Assert.Null(SearchClosetObject.SearchClosetFish(ai, 40, 512, null));

        var rival = GameManager.Instance.Dic_Player.Values.First(p => p != ai && p.m_Type == PlayerType.AI);
        // The rival is 200 above the shark, inside the 250 search radius.
        rival.transform.position = ai.transform.position + Vector3.up * 200;
        var owner = Run(ai, Act(new SearchClosetPlayer { saveTarget = Var<GameObject>("Target"), radius = 250f, layerMask = 256 }));
        Do("wait 0.05");
        Assert.Same(rival.gameObject, owner.blackboard.GetValue<GameObject>("Target"));
    }
}
