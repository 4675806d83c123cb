/*
 * Shows a timed win popup for a coin amount. Start caches the children of "Holder" and clones the
 * "item_blue" template sixteen times into a ring of rays. Each clone gets its own TweenScale with
 * a staggered delay. showBingo scales the object in, writes the amount, picks one of three
 * headline sprites by size of the amount and starts hideBingo. hideBingo replays the ray tweens,
 * turns on the ring rotation 0.8 s later and hides the holder 6.5 s after the call. Start must
 * have run before isCanShow or showBingo is used, since both rely on the cached references.
 */
using System.Collections;
using UnityEngine;

public class UIBingo : MonoBehaviour
{
    /// <summary>
    /// 存储当前父物体 默认null
    /// </summary>
    GameObject _holder;
    /// <summary>
    /// 得分
    /// </summary>
    UILabel _coinLabel;
    /// <summary>
    /// !!字体
    /// </summary>
    UISprite _spriteFont;
    /// <summary>
    /// 获取蓝光父物体
    /// </summary>
    GameObject _spriteBlue;
    /// <summary>
    /// 蓝光旋转
    /// </summary>
    TweenRotation _blueRotation;
    /// <summary>
    /// 蓝光 光线
    /// </summary>
    TweenScale[] _blueScales;
    //!!字体可替换图片
    private string[] spriteFontSprite = { "receive-font-yunqizhenhao", "receive-font-fadacaila", "receive-font-caijinbaoji" };
    /// <summary>
    /// 蓝光根数
    /// </summary>
    private float _num = 16;
    /// <summary>
    /// 播放蓝光时间
    /// </summary>
    private float _buleAllTime = 0.3f;

    void Start()
    {
        _holder = transform.FindChild("Holder").gameObject;
        GameObject label = _holder.transform.FindChild("Label").gameObject;
        _coinLabel = label.GetComponent<UILabel>();
        _spriteFont = _holder.transform.FindChild("Sprite_font").GetComponent<UISprite>();

        // _num is a float, so this is float division: 360 / 16 = 22.5 degrees between neighbouring
        // rays.
        float rotationAngle = 360 / _num;
        // 0.3 / 16 = 0.01875 s between ray starts, so the last ray (i = 15) starts about 0.28 s
        // in, inside the 0.3 s window.
        float distributionDelay = _buleAllTime / _num;
        _spriteBlue = _holder.transform.FindChild("Sprite_blue").gameObject;
        _blueRotation = _spriteBlue.GetComponent<TweenRotation>();
        GameObject item_blue = _spriteBlue.transform.FindChild("item_blue").gameObject;
        _blueScales = new TweenScale[(int)_num];
        for (int i = 0; i < _num; i++)
        {
            // The label variable is reused for each clone; the coin label was already stored in
            // _coinLabel above.
            label = Instantiate(item_blue) as GameObject;
            label.name = "item" + i;
            label.transform.parent = _spriteBlue.transform;
            // Clones start at zero scale, so each ray stays invisible until its TweenScale plays.
            label.transform.localScale = Vector3.zero;
            label.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotationAngle * i));
            label.transform.localPosition = Vector3.zero;

            _blueScales[i] = label.GetComponent<TweenScale>();
            // Ray i waits i times the spacing, which makes the ring appear in order of rotation
            // angle.
            _blueScales[i].delay = distributionDelay * i;
        }
        // The template is hidden only after all clones are made, so only the sixteen clones show.
        item_blue.SetActive(false);
    }

    /// <summary>
    /// 判断单项动画是否可以执行
    /// </summary>
    public bool isCanShow
    {
        get
        {
            // True while the holder is hidden, meaning no popup is on screen; the setter shows or
            // hides the holder directly, with no animation.
            return !_holder.activeSelf;
        }
        set
        {
            _holder.SetActive(value);
        }
    }
    /// <summary>
    /// 显示!!
    /// </summary>
    public void showBingo(long coin)
    {
        // Grows the whole object from a tenth of its size to its current scale over 0.5 s.
        iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.one / 10, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
        _holder.SetActive(true);
        _coinLabel.text = coin.ToString();

        int index = 0;
        // Up to 500000 gives index 0, 500001 to 1000000 gives 1, and anything larger gives 2; for
        // example, 750000 picks the second sprite. Zero and negative amounts also give 0.
        if (coin <= 500000)
        {
            index = 0;
        }
        else if (coin <= 1000000)
        {
            index = 1;
        }
        else
        {
            index = 2;
        }
        Singleton<AtlasMaster>.Instance.AssignSprite(_spriteFont, spriteFontSprite[index], false);

        // Each call starts its own hide timer, and an earlier timer that is still running hides
        // the holder when its own wait ends.
        StartCoroutine(hideBingo());
        MonoSingleton<soundManager>.Instance.playNormalSound(soundEffectType.BingoSound, 0.8f);
    }
    /// <summary>
    /// 动画播放结束后
    /// </summary>
    IEnumerator hideBingo()
    {
        // The rotation is rewound and held off so the ring stays still while the rays grow.
        _blueRotation.ResetToBeginning();
        _blueRotation.enabled = false;

        int i = 0;
        while (i < _num)
        {
            _blueScales[i].ResetToBeginning();
            _blueScales[i].enabled = true;
            i++;
        }
        // Waits 0.8 s: the 0.3 s spread of ray delays plus 0.5 s.
        yield return new WaitForSeconds(_buleAllTime + 0.5f);
        _blueRotation.enabled = true;
        // Waits another 6 - 0.3 = 5.7 s, so the holder hides 6.5 s after showBingo.
        yield return new WaitForSeconds(6 - _buleAllTime);
        _holder.SetActive(false);
    }
}
