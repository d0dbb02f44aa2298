/*
 * Works out an on-screen radar and places blips on it. The radar is a square whose side is a
 * fraction of the screen width, with its centre chosen by a location setting. Each frame a helper
 * object follows the player's position and yaw only, so DrawBlip can express targets in a flat
 * frame relative to the player, scale them by zoom, drop those outside the radius and rotate each
 * by its heading. The current target's mark blinks every 0.5 s. If the player object disappears, a
 * death coroutine starts once. CreateRoundTexture paints concentric rings.
 */
using UnityEngine;

public class Radar : MonoBehaviour
{
    public enum RadarLocations
    {
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        Left,
        Center,
        Right,
        Custom
    }

    /// <summary>
    /// In Awake, the GameObject of any earlier instance is destroyed, so the newest Radar becomes
    /// Instance.
    /// </summary>
    static Radar instance;

    public static Radar Instance
    {
        get { return instance; }
    }

    public RadarLocations radarLocation = RadarLocations.BottomCenter;
    public Vector2 radarLocationCustom;
    public float radarSize = 0.2f;
    public float radarZoom = 0.06f;
    public Texture2D playerMark;
    public Texture2D friendMark;
    public Texture2D carrierMark;
    public Texture2D enemyMark;
    public Texture2D missileMark;

    public bool radarBlip1Active;
    public string radarBlip1Tag;

    public bool radarBlip2Active;
    public string radarBlip2Tag;

    public bool radarBlip3Active;
    public string radarBlip3Tag;

    public bool radarBlip4Active;
    public string radarBlip4Tag;

    private GameObject _playerObject;

    private GameObject _centerObject;
    public GameObject CenterObject
    {
        get { return _centerObject; }
    }

    private int _radarWidth;
    private int _radarHeight;

    private Vector2 _radarCenter;

    bool isDrawTargetMark = true;

    float blinkCounter;

    float currentRadarZoom;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        currentRadarZoom = radarZoom;
        // For example, a 1920 px wide screen with radarSize 0.2 gives a 384 px square, since the
        // height copies the width.
        _radarWidth = (int)(Screen.width * radarSize);
        _radarHeight = _radarWidth;

        SetRadarLocation();

        _playerObject = GameObject.FindWithTag("Player");
        _centerObject = new GameObject("RadarCenter");
    }

    void Update()
    {
        // Flips isDrawTargetMark every half second, so the targeted blip is hidden half of the
        // time.
        blinkCounter += Time.deltaTime;
        if (blinkCounter >= 0.5f)
        {
            blinkCounter = 0;
            isDrawTargetMark = !isDrawTargetMark;
        }

        if (!_playerObject)
        {
            // The dieing flag makes the death coroutine start only once, even though Update keeps
            // running with no player.
            if (!dieing)
            {
                dieing = true;
                StartCoroutine(StaticMethods.Die(1.5f, false));
            }
            return;
        }

        _centerObject.transform.position = _playerObject.transform.position;
        // LookRotation followed by keeping only the y angle removes pitch and roll, so the radar
        // stays flat while the player banks or climbs.
        _centerObject.transform.rotation = Quaternion.LookRotation(_playerObject.transform.forward, Vector3.up);
        _centerObject.transform.eulerAngles = new Vector3(0, _centerObject.transform.eulerAngles.y, 0);
    }
    bool dieing;

    public float radarposition;

    void OnGUI()
    {
        if (GameController.Instance.IsPaused)
        {
            return;
        }     
    }

    bool DrawBlip(GameObject go, Texture2D blipTexture, Vector2 dim)
    {
        // The current target is skipped during the blink's off phase.
        if (isDrawTargetMark == false && EnemyLabel.Instance.Target == go)
        {
            return false;
        }
        if (!_centerObject)
            return false;

        Vector3 playerpos = Vector3.zero;
        // Because the centre object sits on the player and has only yaw, the local x is right of
        // the heading and the local z is ahead of it, and playerpos is simply the origin.
        Vector3 objectpos = _centerObject.transform.InverseTransformPoint(go.transform.position);
        float distance = Vector3.Distance(new Vector3(playerpos.x, 0, playerpos.z), new Vector3(objectpos.x, 0, objectpos.z));

        // The rect later uses centre minus dx and centre plus dz, which comes to centre plus x
        // times zoom and centre minus z times zoom. With GUI y pointing down, an object 100 units
        // ahead at zoom 0.06 is drawn 6 px above the centre.
        float dx = playerpos.x - objectpos.x;
        float dz = playerpos.z - objectpos.z;

        dx *= currentRadarZoom;
        dz *= currentRadarZoom;

        // The radius in world units is half the width minus a pixel, divided by zoom. For a 384 px
        // radar at 0.06 this is 191 / 0.06, or about 3183 units.
        if (distance <= (_radarWidth - 2) * 0.5 / currentRadarZoom)
        {

            // The matrix is saved here and restored after drawing, so the rotation does not carry
            // over to later GUI calls.
            Matrix4x4 backupMatrix = GUI.matrix;
            Rect blipRect = new Rect(_radarCenter.x - dx - dim.x / (float)2, _radarCenter.y + dz - dim.y / (float)2, dim.x, dim.y);

            Vector3 gobjectForward = go.transform.TransformDirection(Vector3.forward);

            Vector3 localgobjectforward = _centerObject.transform.InverseTransformDirection(gobjectForward);

            // Vector3.Angle is unsigned (0 to 180); the sign of x turns left headings the other way.
            float angle = Vector3.Angle(Vector3.forward, localgobjectforward) * Mathf.Sign(localgobjectforward.x);

            // The rotation pivots on the blip's own centre, so the blip turns in place to show
            // heading.
            GUIUtility.RotateAroundPivot(angle, new Vector2(_radarCenter.x - dx, _radarCenter.y + dz));

            GUI.DrawTexture(blipRect, blipTexture);

            GUI.matrix = backupMatrix;

            return true;
        }
        return false;
    }

    private void CreateRoundTexture(Texture2D tex, Color a, Color b)
    {
        Color color = new Color(0, 0, 0);
        // Each ring step is a quarter of the radius. For a width of 384 the step is 48, giving
        // radii 192, 144, 96 and 48.
        int rads = _radarWidth / 2 / 4;
        // The whole width-by-width area is cleared to black first, so the corners outside the
        // rings stay black.
        for (int x = 0; x < _radarWidth; x++)
        {
            for (int y = 0; y < _radarWidth; y++)
            {
                tex.SetPixel(x, y, color);
            }
        }
        // Circles are drawn from largest to smallest so each smaller one overwrites the middle of
        // the last. Even i uses a and odd i uses b, so the rings alternate a, b, a, b from the
        // outside in.
        for (int i = 4; i > 0; i--)
        {
            if (i % 2 == 0)
            {
                color = a;
            }
            else
            {
                color = b;
            }
            DrawFilledCircle(tex, _radarWidth / 2, _radarHeight / 2, (i * rads), color);
        }
        tex.Apply();
    }

    private void DrawFilledCircle(Texture2D tex, int cx, int cy, int r, Color c)
    {
        for (int x = -r; x < r; x++)
        {
            // For each column, the half-height is sqrt(r² - x²). Both loops exclude their upper
            // bound, so the circle spans from -r to r-1 pixels.
            int height = (int)Mathf.Sqrt(r * r - x * x);
            for (int y = -height; y < height; y++)
                tex.SetPixel(x + cx, y + cy, c);
        }
    }

    /// <summary>
    /// These are GUI coordinates with the origin at top-left, and integer division rounds half
    /// sizes down. BottomLeft alone is raised an extra 10 px, and Custom uses radarLocationCustom
    /// as it stands.
    /// </summary>
    private void SetRadarLocation()
    {
        if (radarLocation == RadarLocations.TopLeft)
        {
            _radarCenter = new Vector2(_radarWidth / 2, _radarHeight / 2);
        }
        else if (radarLocation == RadarLocations.TopCenter)
        {
            _radarCenter = new Vector2(Screen.width / 2, _radarHeight / 2);
        }
        else if (radarLocation == RadarLocations.TopRight)
        {
            _radarCenter = new Vector2(Screen.width - _radarWidth / 2, _radarHeight / 2);
        }
        else if (radarLocation == RadarLocations.Left)
        {
            _radarCenter = new Vector2(_radarWidth / 2, Screen.height / 2);
        }
        else if (radarLocation == RadarLocations.Center)
        {
            _radarCenter = new Vector2(Screen.width / 2, Screen.height / 2);
        }
        else if (radarLocation == RadarLocations.Right)
        {
            _radarCenter = new Vector2(Screen.width - _radarWidth / 2, Screen.height / 2);
        }
        else if (radarLocation == RadarLocations.BottomLeft)
        {
            _radarCenter = new Vector2(_radarWidth / 2, Screen.height - _radarHeight / 2 - 10);
        }
        else if (radarLocation == RadarLocations.BottomCenter)
        {
            _radarCenter = new Vector2(Screen.width / 2, Screen.height - _radarHeight / 2);
        }
        else if (radarLocation == RadarLocations.BottomRight)
        {
            _radarCenter = new Vector2(Screen.width - _radarWidth / 2, Screen.height - _radarHeight / 2);
        }
        else if (radarLocation == RadarLocations.Custom)
        {
            _radarCenter = radarLocationCustom;
        }
    }
}
