// The host's part, as Unity's player does it: builds the scenes and assets in code, runs frames and reads typed commands.
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Assets();
        SceneManager.Register("GameScene", GameScene);
        SceneManager.Register("MainScene", () => { });
        SceneManager.Register("JoystickScene", JoystickScene);
        Console.WriteLine(Run("load GameScene"));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            try { Console.WriteLine(Run(line)); }
            catch (Exception e) { Console.WriteLine("error: " + e.GetBaseException().Message); }
        }
    }

    static GameObject Go(string name, float x = 0, float y = 0, Transform parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Asset(string path, params Type[] types)
    {
        var go = new GameObject(path.Split('/').Last(), types);
        Resources.Register(path, go);
        return go;
    }

    static Animator Anim(string name) => Go(name, 0, 0, null, typeof(Animator)).GetComponent<Animator>();

    static void Assets()
    {
        Asset("Bullet_Player", typeof(Collider2D), typeof(PlayerBullet)).GetComponent<Bullet>().speed = 10;
        Asset("Bullet_Enemy", typeof(Collider2D), typeof(EnemyBullet)).GetComponent<Bullet>().speed = 8;
        var enemy = Asset("enemy", typeof(Collider2D)).AddComponent<Enemy>();
        (enemy.minSpeed, enemy.maxSpeed, enemy.shotTime) = (2, 4, 1.5f);
        enemy.shotPos = Go("shotPos", -1, 0, enemy.transform).transform;
        Asset("explosion").AddComponent<Explosion>().destroyTime = 0.5f;
        Asset("flash").AddComponent<Explosion>().destroyTime = 0.2f;
        foreach (var type in Enum.GetValues<ItemType>())
        {
            var item = Asset(type.ToString(), typeof(Collider2D)).AddComponent<Item>();
            (item.type, item.speed) = (type, type == ItemType.OtherCar ? 2 : 0);
            Go("Sprite", 0, 0, item.transform, typeof(SpriteRenderer));
        }
        foreach (var clip in new[] { "AK", "中弹", "爆炸2" }) Resources.Register("Sound/" + clip, new AudioClip { name = clip });

        var game = Asset("UI/GamePanel", typeof(RectTransform), typeof(GamePanel)).transform;
        Go("btn_Up", 0, 0, game, typeof(Button), typeof(btn_Up));
        Go("btn_Down", 0, 0, game, typeof(Button), typeof(btn_Down));
        Go("btn_Shot", 0, 0, game, typeof(Button), typeof(btn_Shot));
        foreach (var text in new[] { "txt_Quilt", "txt_Cake", "txt_Score" }) Go(text, 0, 0, game, typeof(Text));
        var hearts = Go("Hearts", 0, 0, game, typeof(RectTransform)).transform;
        for (int i = 0; i < 3; i++) Go("Heart", i * 50, 0, hearts, typeof(RectTransform), typeof(Image));
        var win = Asset("UI/WinPanel", typeof(RectTransform), typeof(WinPanel)).transform;
        foreach (var button in new[] { "btn_Save", "btn_Quit", "btn_ReStart" }) Go(button, 0, 0, win, typeof(Button));
        foreach (var text in new[] { "txt_Score", "txt_Time" }) Go(text, 0, 0, win, typeof(Text));
        Go("btn_Close", 0, 0, Asset("UI/SavePanel", typeof(RectTransform), typeof(SavePanel)).transform, typeof(Button));
        Stick<FloatingJoystick>("Joystick", Asset("UI/JoyStickPanel", typeof(RectTransform), typeof(BasePanel)).transform, 0, 0);
    }

    // A joystick covering the screen, with its background (100 across) at x, y.
    static T Stick<T>(string name, Transform parent, float x, float y) where T : Joystick
    {
        var stick = Go(name, 0, 0, parent, typeof(RectTransform)).AddComponent<T>();
        stick.background = (RectTransform)Go("Background", x, y, stick.transform, typeof(RectTransform)).transform;
        stick.background.sizeDelta = new Vector2(100, 100);
        stick.handle = (RectTransform)Go("Handle", 0, 0, stick.background, typeof(RectTransform)).transform;
        return stick;
    }

    static void GameScene()
    {
        Go("GameManager").AddComponent<GameManager>().speed = 5;
        Go("MainManager").AddComponent<MainManager>().HP = 3;
        Go("ObjectPool").AddComponent<ObjectPool>();
        var bk = Go("BKMove").AddComponent<BKMove>();
        (bk.speedOffset, bk.offset) = (0.5f, 20);
        Go("BK1", 0, 0, bk.transform);
        Go("BK2", 20, 0, bk.transform);
        Transform up = Go("Up", 0, -1).transform, middle = Go("Middle", 0, -2.5f).transform, down = Go("Down", 0, -4).transform;

        var car = Go("Car", -5, -2.5f, null, typeof(Collider2D), typeof(Animator)).AddComponent<Car>();
        car.gameObject.tag = "Player";
        Go("Body", 0, 0, car.transform, typeof(SpriteRenderer));
        car.Wheels = Go("Wheels", 0, -0.5f, car.transform).transform;
        Go("Wheel", -1, 0, car.Wheels, typeof(SpriteRenderer));
        Go("Wheel", 1, 0, car.Wheels, typeof(SpriteRenderer));
        car.shotPos = Go("shotPos", 1.5f, 0.5f, car.transform).transform;
        (car.upTrans, car.middleTrans, car.downTrans, car.posType) = (up, middle, down, Car.PosType.Middle);
        (car.wheelSpeed, car.speed, car.speed_Y, car.shotColdTime, car.targetQuiltNum, car.targetCakeNum) = (360, 5, 5, 0.2f, 20, 20);
        (car.BKAnim, car.RoadAnim, car.cameraAnim, car.manAnim, car.akAnim) = (Anim("BK"), Anim("Road"), Anim("Main Camera"), Anim("Man"), Anim("AK"));

        var creat = Go("EnemyCreatManager", 12).AddComponent<EnemyCreatManager>();
        (creat.upTrans, creat.middleTrans, creat.downTrans) = (up, middle, down);
        (creat.minBarTime, creat.maxBarTime, creat.minEnemyTime, creat.maxEnemyTime) = (1, 3, 1, 3);
        (creat.creatEnemyMinNum, creat.creatEnemyMaxNum, creat.minY, creat.maxY) = (1, 4, -1, 4);
    }

    static void JoystickScene()
    {
        Stick<FixedJoystick>("FixedJoystick", null, 150, 150).deadZone = 0.2f;
        Stick<FloatingJoystick>("FloatingJoystick", null, 0, 0).axisOptions = AxisOptions.Horizontal;
        Stick<DynamicJoystick>("DynamicJoystick", null, 0, 0);
        var player = Go("Player", 0, 0, null, typeof(Rigidbody)).AddComponent<JoystickPlayerExample>();
        (player.speed, player.rb, player.variableJoystick) = (10, player.GetComponent<Rigidbody>(), Stick<VariableJoystick>("VariableJoystick", null, 450, 150));
    }

    static GameObject Find(string name) =>
        PlayerLoop.Active().FirstOrDefault(go => go.name == name || go.name == name + "(Clone)") ?? throw new Exception("no active " + name);

    /// <summary>
    /// Runs one command, then one frame (frames N runs N), and returns the status line.
    /// </summary>
    public static string Run(string command)
    {
        var a = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        PointerEventData Pointer() => new() { position = a.Length > 3 ? new Vector2(float.Parse(a[2]), float.Parse(a[3])) : default };
        switch (a[0])
        {
            case "frames":
                for (int i = 1; i < int.Parse(a[1]); i++) PlayerLoop.Frame();
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(a[1]));
                break;
            case "click":
                var control = Find(a[1]);
                foreach (var handler in control.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(Pointer());
                control.GetComponent<Button>()?.onClick.Invoke();
                break;
            case "down":
                Find(a[1]).GetComponent<IPointerDownHandler>().OnPointerDown(Pointer());
                break;
            case "drag":
                Find(a[1]).GetComponent<IDragHandler>().OnDrag(Pointer());
                break;
            case "up":
                Find(a[1]).GetComponent<IPointerUpHandler>().OnPointerUp(Pointer());
                break;
            case "hit":
                GameObject first = Find(a[1]), second = Find(a[2]);
                first.SendMessage("OnTriggerEnter2D", second.GetComponent<Collider2D>());
                second.SendMessage("OnTriggerEnter2D", first.GetComponent<Collider2D>());
                break;
            case "call":
                var target = PlayerLoop.Active().SelectMany(go => go.GetComponents<MonoBehaviour>()).First(b => b.GetType().Name == a[1]);
                var method = target.GetType().GetMethod(a[2]);
                var args = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, a[3 + i]) : Convert.ChangeType(a[3 + i], p.ParameterType)).ToArray();
                if (method.Invoke(target, args) is IEnumerator routine) target.StartCoroutine(routine);
                break;
            case "load":
                SceneManager.LoadScene(a[1]);
                break;
            default:
                return "unknown command: " + command;
        }
        PlayerLoop.Frame();
        return Status();
    }

    static string P(Vector3 v) => $"{v.x:0.00},{v.y:0.00}";

    static string Status()
    {
        var parts = new List<string> { $"{SceneManager.GetActiveScene().name} frame {Time.frameCount}" };
        var live = PlayerLoop.Active().ToList();
        void Each<T>(Func<T, string> show) => parts.AddRange(live.Select(go => go.GetComponent<T>()).Where(c => c != null).Select(show));
        Each<Car>(car => $"car {P(car.transform.position)} lane {car.posType} {car.sprits[0].sortingLayerName} wheel {car.Wheels.GetChild(0).eulerAngles.z:0}"
            + $" HP {car.HP} quilt {car.quiltNum} cake {car.cakeNum} fly {car.isFly} space {car.isSpace} lock {car.isLock}");
        Each<GameManager>(gm => $"score {gm.score} time {gm.gameTime:0.00}");
        Each<BKMove>(bk => "bk " + string.Join(",", bk.transform.Cast<Transform>().Select(t => $"{t.position.x:0.00}")));
        parts.Add("pool " + string.Join(" ", live.Where(go => go.name.EndsWith("(Clone)") && go.transform.parent == null)
            .Select(go => $"{go.name[..^7]}#{go.GetInstanceID()}({P(go.transform.position)} {go.GetComponentInChildren<SpriteRenderer>()?.sortingLayerName})")));
        Each<BasePanel>(panel => $"[{panel.name[..^7]}{string.Concat(panel.GetComponentsInChildren<Text>().Select(t => " " + t.text))}"
            + (panel is GamePanel ? $" hearts {panel.GetComponentsInChildren<Image>().Length}]" : "]"));
        Each<Joystick>(stick => $"{stick.name} {stick.Horizontal:0.00},{stick.Vertical:0.00} "
            + (stick.background.gameObject.activeSelf ? "at " + P(stick.background.anchoredPosition) : "hidden"));
        Each<Rigidbody>(rb => $"velocity {rb.velocity.x:0.00},{rb.velocity.y:0.00},{rb.velocity.z:0.00}");
        return string.Join(" | ", parts);
    }
}
