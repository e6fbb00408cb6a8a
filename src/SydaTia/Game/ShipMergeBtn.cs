/*
 * Draggable ship button in the merge bar. A press on an opened button lifts it above the other
 * buttons, highlights slots holding the same ship, and shows a shadow at its resting spot. While
 * the button is held, touch-down callbacks move it under the finger. On release, its owning
 * ShipMergeBtnContainer places, merges, spawns or returns it. An unopened box (HasOpen false) is
 * not dragged; releasing it plays the opening effect instead. m_IsSelected links a press to its
 * release, and m_IsMove blocks new presses while the button tweens back to m_OriginPos.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Ixberex;
using HedgehogTeam.EasyTouch;
using DG.Tweening;
using Spine.Unity;

namespace SydaTia.Game
{
    public class ShipMergeBtn : EventObj, IInputObserver, IPointerDownHandler
    {
        private int m_ShipId = 1;
        private int SiblingIndex;

        /// <summary>
        /// Cached index of the owning container, kept in step with m_Container by the Container
        /// setter; -1 means no container.
        /// </summary>
        private int m_ContainerIndex = -1;
        private ShipMergeBtnContainer m_Container;

        private bool m_IsSelected;

        /// <summary>
        /// False until SetShipShowPro has loaded the ship data. The container also clears it on the
        /// target button of a running merge, so that button can't be grabbed mid-effect.
        /// </summary>
        [HideInInspector]
        public bool m_IsCanClick;

        /// <summary>
        /// 寄存在canvas上的offset 作用于拖拽，因为拖拽的时候物体所处的canvas为基于指的canvas转换得来
        /// </summary>
        Vector2 m_v2DragOffset = Vector2.zero;

        /// <summary>
        /// 考虑手指对合并按钮的遮挡提供的Offset值
        /// </summary>
        Vector2 m_v2IconOffset = new Vector2(0, 40f);

        /// <summary>
        /// True while ReturnToOriginPos tweens the button home; presses are ignored until
        /// DOMoveOnComplete clears it.
        /// </summary>
        bool m_IsMove = false;
        /// <summary>
        /// 是否计算过offset值，拖拽开始的时候才计算，结束的时候释放掉
        /// </summary>
        private bool m_IsCalculateOffset;

        Canvas canvas;
        RectTransform canvasRectTransform;
        [HideInInspector]
        public RectTransform m_RectTransform;

        public Image m_imgShipIcon;
        public Text m_textLvl;

        ShipShdowInUI m_ShipShdowInUI;
        /// <summary>
        /// World position of the owning slot, set by Fill; it is both the shadow's position and the
        /// target of ReturnToOriginPos.
        /// </summary>
        Vector3 m_OriginPos;
        bool m_IsMaxShip = false;

        [HideInInspector]
        public TDShip m_cTDShip;
        public ShipMergeBtnContainer Container
        {
            set
            {
                if (value != null)
                {
                    m_ContainerIndex = value.m_Index;
                }
                else
                {
                    m_ContainerIndex = -1;
                }
                m_Container = value;
            }
        }

        public int ShipID
        {
            get
            {
                return m_ShipId;
            }
            set
            {
                m_ShipId = value;
            }
        }

        // 是否已经开启 对应的船
        private bool m_HasOpen = true;
        private bool m_IsOpening = false;

        public bool HasOpen
        {
            get
            {
                return m_HasOpen;
            }
            set
            {
                m_HasOpen = value;
            }
        }

        public bool IsMaxShip
        {
            get
            {
                return m_IsMaxShip;
            }
            set
            {
                m_IsMaxShip = value;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (m_RectTransform == null)
            {
                Init();
            }
        }

        void Start()
        {
            TMonoSingleton<InputMgr>.S.AddTouchObserver(this);
        }

        /// <summary>
        /// Needs a MainGamePanel in the scene; FollowTouchMove converts finger positions into that
        /// canvas's local space.
        /// </summary>
        void Init()
        {
            canvas = FindObjectOfType<MainGamePanel>().GetComponent<Canvas>();
            canvasRectTransform = canvas.transform as RectTransform;

            m_RectTransform = GetComponent<RectTransform>();
            SiblingIndex = m_RectTransform.GetSiblingIndex();
        }

        public Vector3 OriginPos
        {
            set
            {
                m_OriginPos = value;
            }
        }

        /// <summary>
        /// ShipID must be set before this call, because the ship row is looked up from it.
        /// SetNativeSize sizes the icon to its sprite, then the button's own rect is scaled to 0.3
        /// of its current size, e.g. 200x100 becomes 60x30.
        /// </summary>
        public void SetShipShowPro()
        {
            if (m_RectTransform == null)
            {
                 Init();
            }
            m_cTDShip = TDShipTable.GetShipData(ShipID);
            m_imgShipIcon.sprite = TMonoSingleton<SpriteLoader>.S.GetSpriteByName(m_cTDShip.imageAsset);
            m_imgShipIcon.SetNativeSize();
            m_RectTransform.sizeDelta *= 0.3f;
            m_IsCanClick = true;
        }

        public void SetLvlTxtEnable( bool isEnable)
        {
            m_textLvl.enabled = isEnable;
        }

        /// <summary>
        /// The label shows the ship id modulo 1000: id 1003 shows "Lv:3".
        /// </summary>
        public void SetIsMaxShip( bool isMaxShip)
        {
            IsMaxShip = isMaxShip;
            if (!isMaxShip)
            {
                m_textLvl.text = "Lv:" + ShipID%1000;
            }
            else
            {
                m_textLvl.text = "MAX";
            }
        }

        public void On_LongTap(Gesture gesture)
        {
        }
        public void On_Drag(Gesture gesture, bool isTouchStartFromUI)
        {
        }

        /// <summary>
        /// Only a selected, opened button that is not returning home follows the finger; its level
        /// label is hidden while it moves.
        /// </summary>
        public void On_TouchDown(Gesture gesture)
        {
            if (m_IsSelected)
            {
                if (!m_IsMove && HasOpen)
                {
                    SetLvlTxtEnable(false);
                    Vector2 pos = gesture.position;
                    FollowTouchMove(pos);
                }
            }
        }

        /// <summary>
        /// Only a ScreenSpaceCamera canvas is handled. The finger-to-button offset is captured on
        /// the first move after each press, so the button keeps its grip point, and then it is
        /// lifted by m_v2IconOffset. Example: button (100,200) and finger (90,180) give offset
        /// (10,20); with the finger at (150,180) the button lands at (160,240).
        /// </summary>
        private void FollowTouchMove( Vector3 pos )
        {
            if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            {
                Vector2 canvasPos = default;
                RectTransformUtility.ScreenPointToLocalPointInRectangle( canvasRectTransform, pos, canvas.worldCamera, out canvasPos );
                if( !m_IsCalculateOffset )
                {
                    m_IsCalculateOffset = true;
                    m_v2DragOffset = m_RectTransform.anchoredPosition - canvasPos;
                }
                m_RectTransform.anchoredPosition = canvasPos + m_v2DragOffset + m_v2IconOffset;
            }
        }

        public void On_TouchStart(Gesture gesture)
        {
        }

        public void On_TouchUp(Gesture gesture)
        {
            HandleTouchUp(gesture.position);
        }

        /// <summary>
        /// A non-zero guideStepType runs the release even without a prior press. Value 1 forces a
        /// drop onto slot index 1; other values go to HandleMerge, which treats 2 specially.
        /// m_Container must already be set by Fill.
        /// </summary>
        public void HandleTouchUp( Vector2 fingerPos, byte guideStepType = 0)
        {
            if (m_IsSelected || guideStepType != 0)
            {
                m_IsSelected = false;

                // An unopened box is opened, not dropped. The Spine box is hidden and the icon and
                // label are shown; after 0.5 s the effect is recycled and HasOpen becomes true.
                // m_IsOpening keeps a second release from restarting this.
                if( !HasOpen && !m_IsOpening )
                {
                    m_IsOpening = true;
                    m_Spine.enabled = false;
                    Log.w("===========open box============" );
                    this.transform.DOScale(Vector3.one, 1f);
                    SetRender(true);
                    GameObject openEff = TSingleton<UILoader>.S.SpawnGiveShipEffect();
                    SetGiveShipEff(openEff);
                    this.CallWithDelay( ()=> 
                    {
                        if (openEff)
                        {
                            openEff.GetComponent<ParticleSystem>().Stop();
                            TSingleton<UILoader>.S.RecycleObj(openEff);
                        }
                        m_IsOpening = false;
                        HasOpen = true;
                        this.m_textLvl.enabled = true;
                    },0.5f);
                    return;
                }
                GameDataMgr.S.SendEvent(EventID.OnEndMoveShipIcon);
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetShipMergeTiShiActive( ShipID , m_ContainerIndex , false );
                if (guideStepType == 1)
                {
                    m_Container.OnDragShipEnd(this, TMonoSingleton<ShipMergeBtnContainerMgr>.S.GetContainerByIndex(1));
                    return;
                }
                    m_Container.HandleMerge(fingerPos, this, guideStepType);
                   
            }
        }


        /// <summary>
        /// A box that is opening stays unselected, so its release does nothing. For an opened
        /// button, the button and the whole slot bar move to the end of sibling order so they draw
        /// on top. m_IsCalculateOffset is cleared so the next move recomputes the grip offset.
        /// </summary>
        public void OnPointerDown( PointerEventData eventData )
        {
            if( m_IsMove || ! m_IsCanClick)
            {
                return;
            }
            if (!m_IsOpening)
            {
                m_IsSelected = true;
            }
            if ( HasOpen )
            {                
                GameDataMgr.S.SendEvent(EventID.OnBeginMoveShipIcon);
                m_RectTransform.SetAsLastSibling();
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetAsLastSibling();
                TMonoSingleton<ShipMergeBtnContainerMgr>.S.SetShipMergeTiShiActive( ShipID , m_ContainerIndex , true );
                CloseShipShdowInUse();
                m_ShipShdowInUI = TSingleton<ShipShdowInUIMgr>.S.OpenShipShdowPanel();
                m_ShipShdowInUI.SetContent( ShipID , true , m_OriginPos );
                m_IsCalculateOffset = false;
                TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString( ConstType.SOUND_BUTTONCLICK ));
            }
        }

        /// <summary>
        /// Tweens only when a shadow exists, which means after a press on an opened button. DOKill
        /// stops any earlier tween on the rect first.
        /// </summary>
        public void ReturnToOriginPos()
        {
            if( m_ShipShdowInUI != null )
            {
                m_IsMove = true;
                m_RectTransform.DOKill( false );
                m_RectTransform.DOMove( m_OriginPos , m_Trs2OriginPosTime , false ).OnComplete(()=> 
                {
                    DOMoveOnComplete();
                });
            }
        }

        private void DOMoveOnComplete()
        {
            m_IsMove = false;
            SetLvlTxtEnable( true );
            CloseShipShdowInUse();
        }

        public void CloseShipShdowInUse()
        {
            if (m_ShipShdowInUI != null)
            {
                TSingleton<ShipShdowInUIMgr>.S.CloseShipShdowInUse( m_ShipShdowInUI );
                m_ShipShdowInUI = null;
            }
        }

        private float m_Trs2OriginPosTime = 0.1f;

        protected override void SetInterestEvent()
        {
            
        }

        /// <summary>
        /// Parents the effect to this button at its position, so the effect follows the button.
        /// </summary>
        public void SetGiveShipEff( GameObject eff )
        {
            if( eff == null )
            {
                return;
            }
            eff.transform.SetParent( this.transform );
            eff.transform.position = this.transform.position;
        }

        public void SetRender( bool show )
        {
            m_imgShipIcon.enabled = show;
            m_textLvl.enabled = show;
        }

        [SerializeField]
        SkeletonGraphic m_Spine;

        /// <summary>
        /// Plays the one-shot drop animation on track 1. After 0.4 s it switches to the looping
        /// idle, unless the box has started opening by then.
        /// </summary>
        public void SetGiveSpine()
        {
            m_Spine.enabled = true;
            m_Spine.AnimationState.SetAnimation(1, "mx_drop", false);
            this.CallWithDelay( ()=> 
            {
                if (!m_IsOpening)
                {
                    m_Spine.AnimationState.SetAnimation(1, "mx_idle", true);
                    m_Spine.startingLoop = true;
                }
            },0.4f);
        }

        /// <summary>
        /// Restores pooled defaults: opened, not opening, no container, not selected or moving,
        /// icon and label visible, Spine box hidden.
        /// </summary>
        public void Reset()
        {
            m_Spine.enabled = false;
            m_HasOpen = true;
            m_IsOpening = false;
            Container = null;
            m_IsSelected = false;
            m_IsMove = false;
            SetRender(true);
        }
    }
}
