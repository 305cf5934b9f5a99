/*
 * Draws a minimap. Each frame it maps the world positions of the player and of a fixed set of
 * scene areas onto a UI map rect. It turns the player arrow to match the player's heading. On the
 * first frame after the component is enabled, it scrolls the map's ScrollRect to the player. Start
 * finds the area objects by tag and exact name and Update uses them, so every area field must be
 * set by Start or the Inspector before the first Update. Every blip uses one formula: the x and z
 * offset from the terrain origin, divided by a fixed 3000-unit size, times the map rect's size.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMap : MonoBehaviour {

    /// <summary>
    /// Its position is the origin of the map, and each offset is measured from it.
    /// </summary>
    public Transform TerrainObject;
    /// <summary>
    /// Start replaces it with the object tagged "Player", and it is looked up again when the map is
    /// first centered.
    /// </summary>
    public Transform Player;
    public Transform StagArea;
    public Transform EagleArea;
    public Transform DeerArea;
    public Transform RabbitArea;
    public Transform GazelleArea;
    public Transform WildDogArea;
    public Transform ElephantArea;
    public Transform CrocoDileArea;
    public Transform FoxArea;
    public Transform LeopardArea;
    public Transform BoarArea;
    public Transform SeagullArea;
    public Transform CheetehArea;
    public Transform GoatArea;
    public Transform Home1;
    public Transform Home2;

    public Transform DragonArea1;
    public Transform DragonArea2;
    public Transform DragonArea3;

    public Transform GoblinArea1;
    public Transform GoblinArea2;

    public Transform OrcArea1;
    public Transform OrcArea2;
    public Transform BearArea;

    /// <summary>
    /// The width and height of this rect are the scale that one full terrain size maps onto.
    /// </summary>
    public RectTransform Map;

    /// <summary>
    /// Blips are placed through localPosition, so the computed map coordinates are measured from
    /// each blip's parent origin.
    /// </summary>
    public RectTransform PlayerBlip;
    public RectTransform stagBlip;
    public RectTransform eagleBlip;
    public RectTransform DeerBlip;
    public RectTransform RabbitBlip;
    public RectTransform GazelleBlip;
    public RectTransform WildDogBlip;
    public RectTransform ElephantBlip;
    public RectTransform CrocoDileBlip;
    public RectTransform FoxBlip;
    public RectTransform LeopardBlip;
    public RectTransform BoarBlip;
    public RectTransform SeagullBlip;
    public RectTransform CheetehBlip;
    public RectTransform goatBlip;
    public RectTransform homeBlip1;
    public RectTransform homeBlip2;

    public RectTransform DragonBlip1;
    public RectTransform DragonBlip2;
    public RectTransform DragonBlip3;

    public RectTransform GoblinBlip1;
    public RectTransform GoblinBlip2;

    public RectTransform OrcBlip1;
    public RectTransform OrcBlip2;
    public RectTransform BearBlip;


    /// <summary>
    /// The world distance that one full map width or height stands for. For example, an x offset of
    /// 750 becomes 750 / 3000 = 0.25 of the map width.
    /// </summary>
    float TerrainWidth = 3000;
    float TerrainHeight = 3000;

    /// <summary>
    /// Scratch values shared by every block in Update. Each block writes both before reading them,
    /// so the order of the blocks does not matter.
    /// </summary>
    float xPosition;
    float yPosition;

    /// <summary>
    /// Stays false until the map has scrolled to the player once since the last OnEnable.
    /// </summary>
    bool setPlayer;

    void Start()
    {
        // An active object tagged "Player" must exist, or .transform throws.
        Player = GameObject.FindWithTag("Player").transform;

        // Names must match exactly, including case and spaces such as "Goblin Area1". An object
        // whose name matches no case is ignored, and when two share a name the one found last
        // wins.
        GameObject[] areaObjects = GameObject.FindGameObjectsWithTag("Area");
        foreach (GameObject obj in areaObjects)
        {
            switch (obj.name)
            {
                case "StagArea":
                    StagArea = obj.transform;
                    break;
                case "EagleArea":
                    EagleArea = obj.transform;
                    break;
                case "DeerArea":
                    DeerArea = obj.transform;
                    break;
                case "RabbitArea":
                    RabbitArea = obj.transform;
                    break;
                case "GazelleArea":
                    GazelleArea = obj.transform;
                    break;
                case "BearArea":
                    BearArea = obj.transform;
                    break;
                case "wilddogArea":
                    WildDogArea = obj.transform;
                    break;
                case "ElephantArea":
                    ElephantArea = obj.transform;
                    break;
                case "CROCODILEArea":
                    CrocoDileArea = obj.transform;
                    break;
                case "FoxArea":
                    FoxArea = obj.transform;
                    break;
                case "LeopardArea":
                    LeopardArea = obj.transform;
                    break;
                case "PolarBearArea":
                    // The object named "PolarBearArea" is stored in BoarArea, so BoarBlip shows
                    // its position.
                    BoarArea = obj.transform;
                    break;
                case "SeagullArea":
                    SeagullArea = obj.transform;
                    break;
                case "GoatArea":
                    GoatArea = obj.transform;
                    break;
                case "CougerArea":
                    // The object named "CougerArea" is stored in CheetehArea and drawn on
                    // CheetehBlip.
                    CheetehArea = obj.transform;
                    break;
                case "DragonArea1":
                    DragonArea1 = obj.transform;
                    break;
                case "DragonArea2":
                    DragonArea2 = obj.transform;
                    break;
                case "DragonArea3":
                    DragonArea3 = obj.transform;
                    break;
                case "Goblin Area1":
                    GoblinArea1 = obj.transform;
                    break;
                case "Goblin Area2":
                    GoblinArea2 = obj.transform;
                    break;
                case "Orc Area1":
                    OrcArea1 = obj.transform;
                    break;
                case "Orc Area2":
                    OrcArea2 = obj.transform;
                    break;

            }
        }

        // Den areas carry their own tag, and only "DenArea2" and "DenArea3" are kept, as Home1 and
        // Home2.
        GameObject[] DenAreas = GameObject.FindGameObjectsWithTag("DenArea");
        foreach (GameObject obj in DenAreas)
        {
            switch (obj.name)
            {
                case "DenArea2":
                    Home1 = obj.transform;
                    break;
                case "DenArea3":
                    Home2 = obj.transform;
                    break;
            }
        }
    }

    void OnEnable()
    {
        // Resetting the flag here makes each reopening of the map scroll to the player again on
        // its next Update.
        setPlayer = false;
    }

    void Update()
    {
        // World z becomes map y, because the map shows the ground from above and world height is
        // dropped.
        xPosition = Player.position.x - TerrainObject.position.x;
        yPosition = Player.position.z - TerrainObject.position.z;

        // Example: with a 1200 by 1200 map rect, a player 1500 units along x and 600 along z from
        // the terrain origin lands at (1500 / 3000 * 1200, 600 / 3000 * 1200) = (600, 240).
        PlayerBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        // Only the child arrow turns. Yaw grows clockwise seen from above while a UI z rotation
        // grows counterclockwise, so the angle is negated: yaw 90 becomes -90 and the arrow points
        // right.
        PlayerBlip.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(
            0,
            0,
            -Player.eulerAngles.y
        );

        // Zeroing the blip's own rotation keeps it upright while its child shows the heading.
        PlayerBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // The stag area uses the same offset and scale as the player blip. Area blips move only
        // when their area object moves.
        xPosition = StagArea.position.x - TerrainObject.position.x;
        yPosition = StagArea.position.z - TerrainObject.position.z;

        stagBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        // Area blips are set upright every frame, which undoes any rotation given to them
        // elsewhere.
        stagBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // If an area field is null, this throws a NullReferenceException and skips the rest of
        // this frame's work, including the first-frame scroll at the end.
        xPosition = BearArea.position.x - TerrainObject.position.x;
        yPosition = BearArea.position.z - TerrainObject.position.z;

        BearBlip.localPosition = new Vector3(
           xPosition / TerrainWidth * Map.rect.width,
           yPosition / TerrainHeight * Map.rect.height,
           0
       );

        BearBlip.localEulerAngles = new Vector3(
           0,
           0,
           0
       );

        xPosition = EagleArea.position.x - TerrainObject.position.x;
        yPosition = EagleArea.position.z - TerrainObject.position.z;

        eagleBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        eagleBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // The same conversion for the deer area: an offset of (300, 2700) on a 1200-wide map gives
        // (120, 1080).
        xPosition = DeerArea.position.x - TerrainObject.position.x;
        yPosition = DeerArea.position.z - TerrainObject.position.z;

        DeerBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        DeerBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // Offsets outside 0 to 3000 place a blip outside the 0 to width and 0 to height range of
        // the map, and negative offsets give negative map coordinates.
        xPosition = RabbitArea.position.x - TerrainObject.position.x;
        yPosition = RabbitArea.position.z - TerrainObject.position.z;

        RabbitBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        RabbitBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = GazelleArea.position.x - TerrainObject.position.x;
        yPosition = GazelleArea.position.z - TerrainObject.position.z;

        GazelleBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        GazelleBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = WildDogArea.position.x - TerrainObject.position.x;
        yPosition = WildDogArea.position.z - TerrainObject.position.z;

        WildDogBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        WildDogBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = ElephantArea.position.x - TerrainObject.position.x;
        yPosition = ElephantArea.position.z - TerrainObject.position.z;

        ElephantBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        ElephantBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // The fraction is computed before scaling, so changing the map rect's size rescales every
        // blip without touching the terrain constants.
        xPosition = CrocoDileArea.position.x - TerrainObject.position.x;
        yPosition = CrocoDileArea.position.z - TerrainObject.position.z;

        CrocoDileBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        CrocoDileBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = FoxArea.position.x - TerrainObject.position.x;
        yPosition = FoxArea.position.z - TerrainObject.position.z;

        FoxBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        FoxBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = LeopardArea.position.x - TerrainObject.position.x;
        yPosition = LeopardArea.position.z - TerrainObject.position.z;

        LeopardBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        LeopardBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // BoarArea holds the "PolarBearArea" object found in Start.
        xPosition = BoarArea.position.x - TerrainObject.position.x;
        yPosition = BoarArea.position.z - TerrainObject.position.z;

        BoarBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        BoarBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = SeagullArea.position.x - TerrainObject.position.x;
        yPosition = SeagullArea.position.z - TerrainObject.position.z;

        SeagullBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        SeagullBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = CheetehArea.position.x - TerrainObject.position.x;
        yPosition = CheetehArea.position.z - TerrainObject.position.z;

        CheetehBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        CheetehBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = GoatArea.position.x - TerrainObject.position.x;
        yPosition = GoatArea.position.z - TerrainObject.position.z;

        goatBlip.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        goatBlip.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        // Home1 and Home2 come from the "DenArea" tag search in Start, not from the "Area" search.
        xPosition = Home1.position.x - TerrainObject.position.x;
        yPosition = Home1.position.z - TerrainObject.position.z;

        homeBlip1.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        homeBlip1.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = Home2.position.x - TerrainObject.position.x;
        yPosition = Home2.position.z - TerrainObject.position.z;

        homeBlip2.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        homeBlip2.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        ////Dragon Area
        xPosition = DragonArea1.position.x - TerrainObject.position.x;
        yPosition = DragonArea1.position.z - TerrainObject.position.z;

        // The three dragon areas each have their own field and blip and use the same formula.
        DragonBlip1.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        DragonBlip1.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = DragonArea2.position.x - TerrainObject.position.x;
        yPosition = DragonArea2.position.z - TerrainObject.position.z;

        DragonBlip2.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        DragonBlip2.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = DragonArea3.position.x - TerrainObject.position.x;
        yPosition = DragonArea3.position.z - TerrainObject.position.z;

        DragonBlip3.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        DragonBlip3.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        ////Goblin Area
        xPosition = GoblinArea1.position.x - TerrainObject.position.x;
        yPosition = GoblinArea1.position.z - TerrainObject.position.z;

        // The goblin areas are found under the names "Goblin Area1" and "Goblin Area2", with the
        // space.
        GoblinBlip1.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        GoblinBlip1.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = GoblinArea2.position.x - TerrainObject.position.x;
        yPosition = GoblinArea2.position.z - TerrainObject.position.z;

        GoblinBlip2.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        GoblinBlip2.localEulerAngles = new Vector3(
           0,
           0,
           0
       );

        ////Orc Area
        xPosition = OrcArea1.position.x - TerrainObject.position.x;
        yPosition = OrcArea1.position.z - TerrainObject.position.z;

        // The orc blips come last in this frame's placement, before the one-time scroll below.
        OrcBlip1.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
           yPosition / TerrainHeight * Map.rect.height,
           0
        );

        OrcBlip1.localEulerAngles = new Vector3(
            0,
            0,
            0
        );

        xPosition = OrcArea2.position.x - TerrainObject.position.x;
        yPosition = OrcArea2.position.z - TerrainObject.position.z;

        OrcBlip2.localPosition = new Vector3(
            xPosition / TerrainWidth * Map.rect.width,
            yPosition / TerrainHeight * Map.rect.height,
            0
        );

        OrcBlip2.localEulerAngles = new Vector3(
           0,
           0,
           0
       );

        // Runs once per enable, after every blip has been placed this frame, so the player blip
        // position read below is current.
        if (!setPlayer)
        {
            // Looked up again so that a player object replaced since Start is tracked from here
            // on.
            Player = GameObject.FindWithTag("Player").transform;

            // Normalized scroll positions run from 0 to 1, so the blip's anchored position is
            // divided by the map size. For example, y 240 on a 1200-high map gives 0.2. The map's
            // parent must carry a ScrollRect, or GetComponent returns null and this throws.
            Map.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = PlayerBlip.anchoredPosition.y / Map.rect.height;
            Map.parent.GetComponent<ScrollRect>().horizontalNormalizedPosition = PlayerBlip.anchoredPosition.x / Map.rect.width;

            setPlayer = true;
        }
    }
}
