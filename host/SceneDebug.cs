using UnityEngine;
using static Build;

// The game scene's IMGUI debug panels: obstacle and power-up spawning with their prefabs (a bar, the track's coin), the performance
// panel with its result labels, and the light panel on the runner's light. The keyboard mover PlayerMovement is left out.
public static partial class GameScene
{
    static void BuildDebug()
    {
        var obstacle = Obj("DebugObstacle", prefabs);
        Box(obstacle, Vector3.zero, new Vector3(4, 0.4f, 0.5f), true);
        obstacle.Add<Obstacle>("mainActionForDeathAnimation", Obstacle.ObstacleAvoidanceActions.Jump);
        Obj("DebugCollision").Add<DebugCollision>("ObstaclePrefab", obstacle, "PowerUprefab", coin);

        var performance = Obj("PerformanceChanging");
        var labels = new GUIText[3];
        for (int i = 0; i < labels.Length; i++)
            labels[i] = Obj("Result" + (i + 1), performance).AddComponent<GUIText>();
        performance.Add<PerformanceChangingScript>("ResultLabels", labels);

        GameObject.Find("Player").transform.Find("Light").gameObject.AddComponent<DirectionLightAdjustment>();
    }
}
