/*
 * Runs the level-select screen. Init builds a background, a coin counter, plus and back buttons,
 * two arrows, and five level buttons with star-progress bars, taking positions from XML layout and
 * atlas readers, then hides the screen until something activates it. The level buttons sit under a
 * LEVELS object that Update and swip slide between three page positions, driven by arrow clicks or
 * by horizontal swipes read through get_swip_gesture. A level press picks one of two scene
 * variants at random, stores it in the CURRENTSCENE preference and loads the Loading scene.
 * Progress comes from the LEVEL_n_START preferences and coins from COINS.
 */
using UnityEngine;

public class LevelSelectionManager : MonoBehaviour {
    /// <summary>
    /// Five entries each, indexed by level number minus one; the loop in Init fills every slot.
    /// </summary>
    private GUI3DManager.GUI3DButton[] Level = new GUI3DManager.GUI3DButton[5];
    private GUI3DManager.GUI3DStyle[] Level_style = new GUI3DManager.GUI3DStyle[5];
    private GUI3DManager.GUI3DTexture[] stars_bg = new GUI3DManager.GUI3DTexture[5];
    /// <summary>
    /// Per level, slot 0 holds the bar's end cap, slot 1 its fill and slot 2 its background, all
    /// stacked on that level's button.
    /// </summary>
    private GUI3DManager.GUI3DTexture[,] stars_1 = new GUI3DManager.GUI3DTexture[5, 3];
    private GUI3DManager.GUI3DTexture[,] stars_2 = new GUI3DManager.GUI3DTexture[5, 3];
    private GUI3DManager.GUI3DTexture[,] stars_3 = new GUI3DManager.GUI3DTexture[5, 3];
    /// <summary>
    /// Atlas regions for the progress bar: 0 is the background, 1 the fill and 2 the end cap.
    /// </summary>
    private GUI3DManager.TextureMapper[] _starset_mapper = new GUI3DManager.TextureMapper[3];
    /// <summary>
    /// One pivot per level; the fill texture is parented under it, so scaling the pivot's x
    /// shortens that level's fill.
    /// </summary>
    private GUI3DManager.Empty_object[] _stars_fill_obj = new GUI3DManager.Empty_object[5];
    public Texture _level_bg_2;

    public Texture _level_atlas;

    public Texture _circle_bg;
    public Texture _circle_bg1;
    public TextAsset _level_xml;

    public TextAsset _level_atlas_xml;

    public Font _font;

    public GameObject _mainmenu;

    public GameObject _store;

    /// <summary>
    /// Lerp factor per second used by swip; larger values make the row settle on a page faster.
    /// </summary>
    public float scroll_speed;
    // Reader
    private GUI3DManager.XmlPositionReader _level_reader;
    private GUI3DManager.XmlPositionReader _level_atlas_reader;

    // Textures
    private GUI3DManager.GUI3DTexture _bg;
    private GUI3DManager.GUI3DTexture _level_header;
    private GUI3DManager.GUI3DTexture _coins_bg;
    private GUI3DManager.GUI3DTexture _stars3;

    private GUI3DManager.GUI3DTexture circle_1;
    private GUI3DManager.GUI3DTexture circle_2;

    private GUI3DManager.TextureMapper _bg_mapper;
    private GUI3DManager.TextureMapper _level_header_mapper;
    private GUI3DManager.TextureMapper _coins_bg_mapper;
    private GUI3DManager.TextureMapper _stars3_mapper;
    private GUI3DManager.TextureMapper _star_mapper;
    private GUI3DManager.TextureMapper circle_mapper;
    private GUI3DManager.TextureMapper circle_mapper1;
    // Styles
    private GUI3DManager.GUI3DStyle arrow_left_style;
    private GUI3DManager.GUI3DStyle arrow_right_style;
    private GUI3DManager.GUI3DStyle plus_style;
    public GUI3DManager.GUI3DStyle back_style;

    // Buttons
    private GUI3DManager.GUI3DButton arrow_left;
    private GUI3DManager.GUI3DButton arrow_right;
    private GUI3DManager.GUI3DButton back;
    private GUI3DManager.GUI3DButton plus;
    private GUI3DManager.GUI3DLabel _coins_label;
    public GUI3DManager.GUI3DStyle _coins_label_style;
    /// <summary>
    /// Parent of the five level buttons; moving it scrolls them, while the arrows, back, plus and
    /// coin label stay fixed under this object.
    /// </summary>
    private GameObject level_objects;
    /// <summary>
    /// Init sets this to each FILL pivot's unscaled x scale in turn, so it ends holding the fifth
    /// one's value.
    /// </summary>
    private float fill_width;
    /// <summary>
    /// Current page, kept between 0 and 2, used as the index into scroll_position.
    /// </summary>
    int scroll = 0;
    /// <summary>
    /// Target positions for pages 0, 1 and 2, filled at the end of Init.
    /// </summary>
    Vector3[] scroll_position = new Vector3[3];
    /// <summary>
    /// arrow blocks a second arrow step until the mouse is released; Update clears it on mouse-up.
    /// </summary>
    bool arrow = false, arrow1 = false;
    /// <summary>
    /// Press start and current pointer in top-down screen coordinates; Vector2.zero means no press
    /// is being tracked.
    /// </summary>
    Vector2 touch_begin, touch_end;

    private static LevelSelectionManager _levelSelection = null;
    /// <summary>
    /// Keeps the first instance that wakes; later instances leave the static untouched, and
    /// GetInstance returns null before any Awake has run.
    /// </summary>
    void Awake() {
        if (_levelSelection == null) {
            _levelSelection = this;
        }
    }

    public static LevelSelectionManager GetInstance() {
        return _levelSelection;
    }

    /// <summary>
    /// Must run before the object is first activated, because Update uses every field built here;
    /// it ends by deactivating the whole screen.
    /// </summary>
    public void Init() {
        level_objects = new GameObject("LEVELS");
        level_objects.transform.parent = gameObject.transform;
        // One reader gives screen rectangles for the layout, the other gives UV regions inside
        // _level_atlas.
        _level_reader = new GUI3DManager.XmlPositionReader(_level_xml);
        _level_atlas_reader = new GUI3DManager.XmlPositionReader(_level_atlas_xml);
        _bg_mapper = new GUI3DManager.TextureMapper(
            _level_bg_2, new Rect(0, 0, 1, 1));
        _bg = new GUI3DManager.GUI3DTexture("LEVEL_BG",
            _level_reader.get_position("ObjectsList/Object30"), _bg_mapper, this.gameObject);

        circle_mapper = new GUI3DManager.TextureMapper(
                    _circle_bg, new Rect(0, 0, 1, 1));
        circle_mapper1 = new GUI3DManager.TextureMapper(
                    _circle_bg1, new Rect(0, 0, 1, 1));

        // Both circles use fixed 410-pixel squares rather than layout entries.
        circle_1 = new GUI3DManager.GUI3DTexture("Circle_1",
                    new Rect(91, 178, 410, 410),
            circle_mapper, this.gameObject, true);
        circle_2 = new GUI3DManager.GUI3DTexture("Circle_2",
                    new Rect(526, 178, 410, 410),
            circle_mapper1, this.gameObject, true);

        _level_header_mapper = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Level_Selection_heading"));
        _level_header = new GUI3DManager.GUI3DTexture("LEVEL_HEADER",
            _level_reader.get_position("ObjectsList/Object40"), _level_header_mapper, this.gameObject);

        _coins_bg_mapper = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Coin_bg"));
        _coins_bg = new GUI3DManager.GUI3DTexture("COINS_BG",
            _level_reader.get_position("ObjectsList/Object35"), _coins_bg_mapper, this.gameObject);

        _stars3_mapper = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/stars_3"));
        _star_mapper = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/AaStar"));
        _starset_mapper[0] = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Lvl_stars_bg"));
        _starset_mapper[1] = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Lvl_stars_fill"));
        _starset_mapper[2] = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Lvl_stars_end_bg"));
        // PRIEST is reset here and then counts the levels whose bar is at least 95% full, so it is
        // recomputed each time Init runs.
        PlayerPrefs.SetInt("PRIEST", 0);
        for (int i = 0; i < 5; ++i) {
            Level_style[i] = new GUI3DManager.GUI3DStyle();
            Level_style[i].normal_UV = new GUI3DManager.TextureMapper(
                _level_atlas, _level_atlas_reader.get_position("ObjectsList/Level_" + (i + 1)));
            Level_style[i].active_UV = new GUI3DManager.TextureMapper(
                _level_atlas, _level_atlas_reader.get_position("ObjectsList/Level_" + (i + 1) + "_on"));
            // Level n uses layout entry Object(5n) for its button and Object(5n+1) for its star
            // bar; for example, level 3 uses Object15 and Object16. Buttons go under level_objects
            // so they scroll.
            Level[i] = new GUI3DManager.GUI3DButton(
                "LEVEL_" + (i + 1), _level_reader.get_position("ObjectsList/Object" + ((i + 1) * 5)),
                Level_style[i], level_objects, true, new Vector3(0.75f, 0.75f, 0), true);
            stars_1[i, 0] = new GUI3DManager.GUI3DTexture("STAR_end",
                _level_reader.get_position("ObjectsList/Object" + ((i + 1) * 5 + 1)), _starset_mapper[2], Level[i]._object);
            Rect stars_position = _level_reader.get_position("ObjectsList/Object" + ((i + 1) * 5 + 1));
            // The FILL pivot is built from the bar rectangle moved 50 along x, and the fill
            // texture is moved under it, so later scaling acts around that point.
            stars_position.x += 50;
            _stars_fill_obj[i] = new GUI3DManager.Empty_object("FILL", stars_position, null);
            stars_1[i, 1] = new GUI3DManager.GUI3DTexture("STAR_fill",
                        _level_reader.get_position("ObjectsList/Object" + ((i + 1) * 5 + 1)), _starset_mapper[1], Level[i]._object);
            stars_1[i, 1]._object.transform.parent = _stars_fill_obj[i]._object.transform;
            stars_1[i, 2] = new GUI3DManager.GUI3DTexture("STAR_bg",
                        _level_reader.get_position("ObjectsList/Object" + ((i + 1) * 5 + 1)), _starset_mapper[0], Level[i]._object);


            // Shrinks the fill layer to 75% width and 50% height relative to the other two bar
            // layers.
            Vector3 v1 = stars_1[i, 1]._object.transform.localScale;
            v1.x *= 0.75f;
            v1.y *= 0.5f;
            stars_1[i, 1]._object.transform.localScale = v1;

            fill_width = _stars_fill_obj[i]._object.transform.localScale.x;
            Vector3 scale = _stars_fill_obj[i]._object.transform.localScale;
            // The score is stored as an int. Dividing by 10000 and clamping gives a fraction from
            // 0 to 1; for example, 7500 gives 0.75 and 12000 gives 1.
            float amount = PlayerPrefs.GetInt("LEVEL_" + (i + 1) + "_START");
            amount = amount / 10000;
            amount = Mathf.Clamp(amount, 0, 1);
            Debug.Log(amount);
            // A fraction of 0.95 or more, which means a stored score of 9500 or above, adds one to
            // PRIEST and saves it.
            if (amount >= 0.95f)
            {
                int _priest = PlayerPrefs.GetInt("PRIEST") + 1;
                PlayerPrefs.SetInt("PRIEST", _priest);
                PlayerPrefs.Save();
            }
            // Scaling the pivot's x by the fraction shortens the fill; a missing or zero score
            // gives zero width.
            scale.x *= amount;
            _stars_fill_obj[i]._object.transform.localScale = scale;
            // The pivot is parented only after scaling, so it then follows its button when the
            // page scrolls.
            _stars_fill_obj[i]._object.transform.parent = Level[i]._object.transform;
        }
        arrow_left_style = new GUI3DManager.GUI3DStyle();
        arrow_left_style.normal_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/arrow_left_off"));
        arrow_left_style.active_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/arrow_left_on"));
        arrow_left = new GUI3DManager.GUI3DButton("ARROW_LEFT",
            _level_reader.get_position("ObjectsList/Object33"), arrow_left_style, this.gameObject, true, true);

        arrow_right_style = new GUI3DManager.GUI3DStyle();
        arrow_right_style.normal_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/arrow_Right_off"));
        arrow_right_style.active_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/arrow_Right_on"));
        arrow_right = new GUI3DManager.GUI3DButton("ARROW_RIGHT",
            _level_reader.get_position("ObjectsList/Object34"), arrow_right_style, this.gameObject, true, true);

        back_style = new GUI3DManager.GUI3DStyle();
        back_style.normal_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Back_off"));
        back_style.active_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Back_on"));
        back = new GUI3DManager.GUI3DButton("BACK", _level_reader.get_position("ObjectsList/Object39"), back_style,
            this.gameObject);

        plus_style = new GUI3DManager.GUI3DStyle();
        plus_style.normal_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Plus_off"));
        plus_style.active_UV = new GUI3DManager.TextureMapper(
            _level_atlas, _level_atlas_reader.get_position("ObjectsList/Plus_on"));
        plus = new GUI3DManager.GUI3DButton("PLUS", _level_reader.get_position("ObjectsList/Object38"), plus_style,
            this.gameObject);

        _coins_label_style = new GUI3DManager.GUI3DStyle();
        _coins_label_style.alignment = TextAlignment.Center;
        _coins_label_style.anchor = TextAnchor.MiddleCenter;
        _coins_label_style.font = _font;
        _coins_label_style.Font_Material = _font.material;
        // Initial coin text; Update rewrites it every frame, so changes made by the store show up.
        _coins_label = new GUI3DManager.GUI3DLabel("COINS",
            _level_reader.get_position("ObjectsList/Object37"), string.Empty + PlayerPrefs.GetInt("COINS"), _coins_label_style, 2f, this.gameObject);

        // The page 1 and page 2 targets lie one and two screen widths to the left, since 1024 *
        // (Screen.width / 1024f) equals Screen.width. On an 800-pixel screen the offsets are -800
        // and -1600.
        scroll_position[0] = scroll_position[1] = scroll_position[2] = this.transform.position;
        scroll_position[1].x -= 1024 * (Screen.width / 1024f);
        scroll_position[2].x -= 2048 * (Screen.width / 1024f);
        PlayerPrefs.Save();
        this.gameObject.SetActiveRecursively(false);
    }
    void Update() {
        // Skipped entirely while the store is open, so this screen reacts to no input underneath
        // it.
        if (_store.active)
            return;
        _coins_label.Text_editor(string.Empty + PlayerPrefs.GetInt("COINS"));
        // Hides the left arrow on the first page and the right arrow on the last.
        if (scroll <= 0) {
            arrow_left.renderer.enabled = false;
        } else {
            arrow_left.renderer.enabled = true;
        }
        if (scroll >= 2) {
            arrow_right.renderer.enabled = false;
        } else {
            arrow_right.renderer.enabled = true;
        }

        // Only one branch runs per frame: arrows come before level buttons, and swip runs only
        // when nothing was clicked. An arrow step needs the row within 3 units of its current
        // target, with no step taken yet during this press.
        if (arrow_left.button_click()) {
            if ((scroll > 0) && (!arrow)) {
                if (Vector3.Distance(level_objects.transform.position, scroll_position[scroll]) < 3) {
                    scroll--;
                    arrow = true;
                }
            }
        } else if (arrow_right.button_click()) {
            if ((scroll < 2) && (!arrow)) {
                if (Vector3.Distance(level_objects.transform.position, scroll_position[scroll]) < 3) {
                    scroll++;
                    arrow = true;
                }
            }
        } else if (Level[0].Button_Click_ray())
        {
            Debug.Log("1");
            // Random.Range with ints excludes the upper bound, so rand runs from 1 to 999 and
            // values 1 to 499 pick the first variant, 499 chances in 999.
            int rand = Random.Range(1, 1000);
            if (rand < 500)
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level1_1v2");
                // The Loading scene reads CURRENTSCENE and loads the scene named there.
                Application.LoadLevel("Loading");
            }
            else
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level2_1v2");
                Application.LoadLevel("Loading");
            }
        } else if (Level[1].Button_Click_ray() && !arrow_right.button_click() && !arrow_left.button_click()) {
            // Reached only when neither arrow reports a click this frame; the random choice of
            // variant works as for level 1.
            int rand = Random.Range(1, 1000);
            if (rand < 500)
            {
                PlayerPrefs.SetString("CURRENTSCENE", "level_2");

                Application.LoadLevel("Loading");
            }
            else
            {
                PlayerPrefs.SetString("CURRENTSCENE", "level_2b");

                Application.LoadLevel("Loading");
            }
        }
        else if (Level[2].Button_Click_ray() && !arrow_right.button_click() && !arrow_left.button_click())
        {
            Debug.Log("3");

            int rand = Random.Range(1, 1000);
            if (rand < 500)
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_3a");

                Application.LoadLevel("Loading");
            }
            else
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_3b");

                Application.LoadLevel("Loading");
            }
        }
        else if (Level[3].Button_Click_ray() && !arrow_right.button_click() && !arrow_left.button_click())
        {
            Debug.Log("4");

            int rand = Random.Range(1, 1000);
            if (rand < 500)
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_4a");

                Application.LoadLevel("Loading");
            }
            else
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_4b");

                Application.LoadLevel("Loading");
            }
        }
        else if (Level[4].Button_Click_ray() && !arrow_right.button_click() && !arrow_left.button_click())
        {
            Debug.Log("5");

            int rand = Random.Range(1, 1000);
            if (rand < 500)
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_5a");

                Application.LoadLevel("Loading");
            }
            else
            {
                PlayerPrefs.SetString("CURRENTSCENE", "Level_5b");

                Application.LoadLevel("Loading");
            }
        } else if (plus.button_click()) {
            // Opening the store makes the early return at the top of Update skip this screen until
            // the store is closed.
            _store.SetActiveRecursively(true);
        } else if (back.button_click(1)) {
            // The back button and Escape both return to the main menu by swapping which object
            // tree is active.
            _mainmenu.SetActiveRecursively(true);
            this.gameObject.SetActiveRecursively(false);
        } else {
            swip();
        }

        // Releasing the mouse allows the next arrow step and drops any tracked swipe.
        if (Input.GetMouseButtonUp(0)) {
            arrow = false;
            touch_begin = touch_end = Vector2.zero;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            _mainmenu.SetActiveRecursively(true);
            this.gameObject.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// Eases the row toward the current page target, closing Time.deltaTime * scroll_speed of the
    /// remaining gap each frame; with scroll_speed 6 at 60 fps that is a tenth per frame. A swipe
    /// is read only once the row is within 1 unit, so pages change one at a time. RIGHT moves to
    /// the next page, LEFT to the previous, and UP or DOWN are ignored.
    /// </summary>
    void swip() {
        level_objects.transform.position = Vector3.Lerp(
            level_objects.transform.position, scroll_position[scroll], Time.deltaTime * scroll_speed);
        if (Vector3.Distance(level_objects.transform.position, scroll_position[scroll]) < 1f) {
            string swip_ges = get_swip_gesture(60f);
            switch (swip_ges) {
                case "LEFT":
                    if (scroll > 0)
                        scroll--;
                    swip_ges = "NONE";
                    break;
                case "RIGHT":
                    if (scroll < 2)
                        scroll++;
                    swip_ges = "NONE";
                    break;
            }
        }
    }

    /// <summary>
    /// Shows the first one, two or all three star objects for counts 1 to 3; 0 or any other value
    /// leaves every renderer as it is.
    /// </summary>
    void set_stars(GameObject _obj1, GameObject _obj2, GameObject _obj3, int stars) {
        if (stars == 0)
            return;
        else if (stars == 1) {
            _obj1.GetComponent<MeshRenderer>().enabled = true;
            _obj2.GetComponent<MeshRenderer>().enabled = false;
            _obj3.GetComponent<MeshRenderer>().enabled = false;
        } else if (stars == 2) {
            _obj1.GetComponent<MeshRenderer>().enabled = true;
            _obj2.GetComponent<MeshRenderer>().enabled = true;
            _obj3.GetComponent<MeshRenderer>().enabled = false;
        } else if (stars == 3) {
            _obj1.GetComponent<MeshRenderer>().enabled = true;
            _obj2.GetComponent<MeshRenderer>().enabled = true;
            _obj3.GetComponent<MeshRenderer>().enabled = true;
        }
    }

    /// <summary>
    /// Maps a score to a star count by thresholds: 10000 or more gives 3, 5000 or more gives 2,
    /// 1000 or more gives 1. For example, 7200 gives 2.
    /// </summary>
    int get_stars(int level) {
        if (level >= 10000)
            return 3;
        if (level >= 5000)
            return 2;
        if (level >= 1000)
            return 1;
        return 0;
    }
    /// <summary>
    /// Tracks one press across calls: mouse-down records the start, later frames update the end
    /// while a start exists, and mouse-up clears both. Y is flipped to top-down. Once the pointer
    /// is more than gesture_distance pixels from the start, the dominant axis decides the result
    /// and tracking resets, so each drag yields one gesture.
    /// </summary>
    string get_swip_gesture(float gesture_distance) {
        float dx;
        float dy;

        if (Input.GetMouseButtonUp(0)) {
            touch_begin = touch_end = Vector2.zero;
        }
        if (Input.GetMouseButtonDown(0)) {
            touch_begin = touch_end = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        } else if (touch_begin != Vector2.zero) {
            touch_end = new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }

        if (Vector3.Distance(touch_begin, touch_end) > gesture_distance) {
            // Deltas are start minus end, so dragging leftward gives a positive dx and returns
            // RIGHT; for example, start x 500 and end x 400 give dx 100.
            dx = touch_begin.x - touch_end.x;
            dy = touch_begin.y - touch_end.y;
            if (Mathf.Abs(dx) > Mathf.Abs(dy)) {
                if (dx > 0) {
                    touch_begin = touch_end = Vector2.zero;
                    return ("RIGHT");
                } else if (dx < 0) {
                    touch_begin = touch_end = Vector2.zero;
                    return ("LEFT");
                }
            } else {
                // Also resets on an exact tie between |dx| and |dy|, which then falls through to
                // NONE.
                touch_begin = touch_end = Vector2.zero;
                if (Mathf.Abs(dx) < Mathf.Abs(dy)) {
                    if (dy > 0)
                        return ("UP");
                    else if (dy < 0)
                        return ("DOWN");
                }
            }
        }
        return ("NONE");
    }
}
