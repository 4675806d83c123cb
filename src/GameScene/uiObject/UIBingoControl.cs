/*
 * Sets up four bingo slots and shows a coin bingo next to a player's area. Start looks up the
 * children BingoItem0 to BingoItem3. It gives each one a Holder and a Holder2, cloned when missing
 * from BingoItem0's hidden templates at 0.6 scale. It then attaches UIBingo and UIBingo2, filling
 * the items and items2 arrays. showBingo reads those arrays, so it depends on Start having run
 * first.
 */
using UnityEngine;

public class UIBingoControl : MonoBehaviour
{
    private UIBingo[] items = new UIBingo[4];
    private UIBingo2[] items2 = new UIBingo2[4];
    private Vector3 _playerPos;
    private int _posY;

    void Start()
    {
        GameObject go = null;
        // The template is taken from BingoItem0 and hidden, so it must exist there.
        GameObject go1 = transform.FindChild("BingoItem0/Holder").gameObject;
        go1.SetActive(false);
        GameObject holder = null;


        for (int i = 0; i < 4; i++)
        {
            go = transform.FindChild("BingoItem" + i).gameObject;
            if (go.transform.FindChild("Holder") != null)
            {
                holder = go.transform.FindChild("Holder").gameObject;
            }
            else
            {
                holder = Instantiate(go1) as GameObject;
                holder.name = "Holder";
                holder.transform.parent = go.transform;
                holder.transform.localScale = Vector3.one * 0.6f;
                holder.transform.localPosition = Vector3.zero;
            }
            items[i] = go.AddComponent<UIBingo>();
        }


        go1 = transform.FindChild("BingoItem0/Holder2").gameObject;
        go1.SetActive(false);
        for (int i = 0; i < 4; i++)
        {
            go = transform.FindChild("BingoItem" + i).gameObject;
            if (go.transform.FindChild("Holder2") != null)
            {
                holder = go.transform.FindChild("Holder2").gameObject;
            }
            else
            {
                holder = Instantiate(go1) as GameObject;
                holder.name = "Holder2";
                holder.transform.parent = go.transform;
                holder.transform.localScale = Vector3.one * 0.6f;
                holder.transform.localPosition = Vector3.zero;
            }
            items2[i] = go.AddComponent<UIBingo2>();
        }


    }
    /// <summary>
    /// 显示Bingo
    /// </summary>
    public void showBingo(long coin, int index)
    {
        // XOR with 2 swaps seats 0↔2 and 1↔3, the same mapping as the switch below; for example,
        // index 1 becomes 3 when DeskIndex is above 1.
        int shown = gameInfo.getInstance().UserGameInfo.DeskIndex > 1 ? index ^ 2 : index;
        if (items[shown].isCanShow && items2[shown].isCanShow)
        {
            // The area position is read with the index before it is remapped.
            _playerPos = gameInfo.getInstance().GameScene.areas[index].area.transform.localPosition;
            if (gameInfo.getInstance().UserGameInfo.DeskIndex > 1)
            {
                switch (index)
                {
                    case 0: index = 2; break;
                    case 2: index = 0; break;
                    case 1: index = 3; break;
                    case 3: index = 1; break;
                }
            }
            // Slots 2 and 3 sit 190 below the area and slots 0 and 1 sit 190 above; for example, y
            // 100 at slot 2 gives -90.
            if (index > 1)
            {
                _posY = (int)_playerPos.y - 190;
            }
            else
            {
                _posY = (int)_playerPos.y + 190;
            }
            items[index].transform.localPosition = new Vector3(_playerPos.x, _posY, _playerPos.z);
            // Clearing isCanShow makes later calls for this slot do nothing until it is set true
            // again.
            items[index].isCanShow = false;
            items2[index].showBingo(coin);
        }

    }
}
