/*
 * Keeps a floating name tag over one player's fish and, when that fish is off screen, an edge
 * arrow pointing to it. Init binds the PlayerData. LateUpdate then looks the player up in
 * GameManager.Dic_Player each frame, places the name tag, and either hides the arrow or positions
 * it through IndicatorBase.UpdateArrow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayIndicator : IndicatorBase
{
    public CanvasGroup m_CanvasGroup;

    public Image Im_Lv;
    public Image Im_Crown;
    public Image Im_Skull;


    public Text Label_HeadName;

    public float m_Offset;

    private PlayerData m_Data;

    private float m_Distance;


    public void Init(PlayerData data)
    {
        m_RT.anchoredPosition = Vector2.zero;
        m_Data = data;
        Im_Arrow.color = data.skin.SkinColor;
        Label_HeadName.text = data.name;
        // FishLv is zero-based, so level 0 shows as 1.
        Label_ArrowName.text = string.Empty + (data.FishLv + 1);
        Label_HeadName.color = Label_ArrowName.color = data.skin.SkinColor;
        Im_Lv.sprite = ExpConfig.Instance.LvDatas[data.playerLv].Icon;
        gameObject.name = m_Data.name;
    }

    /// <summary>
    /// LateUpdate runs after every Update, so the positions read here already include this frame's
    /// movement.
    /// </summary>
    private void LateUpdate()
    {
        // The tag and arrow are both hidden when the player is missing from Dic_Player, its entry
        // is null, or Player.Instance is gone.
        if (GameManager.Instance.Dic_Player.ContainsKey(m_Data) && GameManager.Instance.Dic_Player[m_Data] != null && Player.Instance != null)
        {
            Vector3 pos = GameManager.Instance.Dic_Player[m_Data].WorldPosition;
            UpdateHeadName(pos);
            // The Master player never gets an arrow, even when off screen.
            if (IsInView(pos)|| m_Data.type == PlayerType.Master)
            {
                Im_Arrow.gameObject.SetActive(false);
            }
            else
            {
                Im_Arrow.gameObject.SetActive(true);
                UpdateArrow(Player.Instance.transform.position, pos);
            }
        }
        else
        {
            Im_Arrow.gameObject.SetActive(false);
            Label_HeadName.gameObject.SetActive(false);
        }
    }

    private void UpdateHeadName(Vector3 worldPos)
    {
        // Projects a point above the fish, offset scaled by the fish's size, through the main
        // camera, then into the UI camera's world space and finally into the parent's local space
        // for anchoredPosition.
        Vector2 pos = Camera.main.WorldToScreenPoint(worldPos + Vector3.up * m_Offset * m_Data.Scale);
        Vector3 uiPos = UIManager.Instance.m_Camera.ScreenToWorldPoint(pos);
        Label_HeadName.rectTransform.anchoredPosition = transform.parent.InverseTransformPoint(uiPos);
        // Needs at least one ranking entry; the leader gets no crown while its score is 0.
        Im_Crown.gameObject.SetActive(GameManager.Instance.List_PlayerRanking[0] == m_Data && m_Data.ScoreTotal > 0);
        Label_HeadName.gameObject.SetActive(true);
        Label_ArrowName.text = string.Empty + (m_Data.FishLv + 1);
        // Forces the level label's up axis to world up every frame.
        Label_ArrowName.transform.up = Vector3.up;
    }

    /// <summary>
    /// Does nothing when no CanvasGroup is assigned.
    /// </summary>
    public void UpdateAlpha(float value)
    {
        if (m_CanvasGroup != null)
        {
            m_CanvasGroup.alpha = value;
        }
    }
    private IEnumerator _Twinkle()
    {

        float _duration = 3f;
        float _time = 0.15f;
        int _pm = 1;
        yield return new WaitWhile(() =>
        {
            if (_time > 0.1f)
            {
                _pm = -1;
                _time = 0.1f;
                m_CanvasGroup.alpha = 1;
            }
            else if (_time < 0)
            {
                _pm = 1;
                _time = 0;
                m_CanvasGroup.alpha = 0;
            }
            _time += Time.deltaTime * _pm;
            _duration -= Time.deltaTime;
            return _duration > 0;
        });

        m_CanvasGroup.alpha = 1;
    }
}
