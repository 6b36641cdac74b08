/*
 * Lets the player choose how many of one stacked item or material to sell, then sells that many.
 * Generate loads the prefab, wires all four buttons to _ButtonCallback, shows the icon, name and
 * owned count, and resets the chosen amount m_Num to 0. Minus and Plus step m_Num with wraparound
 * between 0 and the owned count, and each press refreshes the unit price, amount and total labels.
 * Yes sells only when m_Num is above 0 and passes the message to m_SelectedCallback; No passes
 * null. Both set the step to CloseReady.
 */
namespace Menu
{
    /// <summary>
    /// 道具・素材を売却するポップアップ
    /// </summary>
    public class SellItemPopUp : Scene.PopUpBase
    {
        //取引ボタン
        private enum eButton
        {
            None = -1,
            Minus,
            Plus,
            Yes,
            No,
        }

        /// <summary>
        /// ID of the item or material on sale; it serves both as the ZenbeZo lookup key and as the
        /// stack key in storage.
        /// </summary>
        private ushort m_ItemID = 0;
        /// <summary>
        /// Amount chosen to sell, which the button handler keeps between 0 and the owned count.
        /// </summary>
        private int m_Num = 0;

        /// <summary>
        /// 生成
        /// </summary>
        public void Generate( ushort itemID )
        {
            m_PopUp = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "Menu/RecycleShop/Prefabs/SellItem" ) ) as UnityEngine.GameObject;
            m_PopUp.transform.localPosition = UnityEngine.Vector3.zero;

            SetFlag( FLAG_GENERATE );

            m_ItemID = itemID;
            m_Num = 0;

            //「−」ボタン
            UI.Button minusBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Minus Button" ).GetComponent<UI.Button>( );
            minusBtn.pushedCallback = _ButtonCallback;

            //「＋」ボタン
            UI.Button plusBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Plus Button" ).GetComponent<UI.Button>( );
            plusBtn.pushedCallback = _ButtonCallback;

            //「売却する」ボタン
            UI.Button yesBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Yes Button" ).GetComponent<UI.Button>( );
            yesBtn.pushedCallback = _ButtonCallback;

            //「売却しない」ボタン
            UI.Button noBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "No Button" ).GetComponent<UI.Button>( );
            noBtn.pushedCallback = _ButtonCallback;

            string name = string.Empty;
            int num = 0;

            //道具名と道具アイコンを取得
            if ( ZenbeZo.ZenbeZoManager.IsCorrectID( m_ItemID, ZenbeZo.eType.Item ) == true )
            {
                ZenbeZo.stItemData data = ZenbeZo.ZenbeZoManager.GetItemData( m_ItemID );

                name = data.name;
                num = Storage.ItemStorage.GetInstance( ).GetStackItemNum( m_ItemID );
            }
            else
            {
                ZenbeZo.stMaterialData data = ZenbeZo.ZenbeZoManager.GetMaterialData( m_ItemID );

                name = data.name;
                num = Storage.ItemStorage.GetInstance( ).GetStackItemNum( m_ItemID );
            }

            //売却対象のアイコン
            Lib.SpriteRend targetIcon = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Target" ).FindChild( "Icon" ).GetComponent<Lib.SpriteRend>( );
            string fileName = Storage.ItemStorage.GetItemFileName( m_ItemID );
            string spriteName = Storage.ItemStorage.GetItemSpriteName( m_ItemID );
            targetIcon.LoadMultiple( fileName, spriteName );

            //売却対象の名前
            UI.Label targetName = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Target" ).FindChild( "Text" ).GetComponent<UI.Label>( );
            targetName.text = name;

            //売却対象の所持数
            UI.Label state = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "State" ).GetComponent<UI.Label>( );
            // The owned count is shown once here; the plus and minus buttons do not refresh it.
            state.text = "所持数　" + num.ToString( ) + "個";

            //現在の売却数などのテキストを設定
            _CheckSellNumDisplay( );

            _InitAnim( );
        }

        private void _ButtonCallback( int id )
        {
            if ( IsAnimated( ) == true ) return;

            // Ids follow eButton order: 0 is Minus, 1 is Plus, 2 is Yes and 3 is No.
            eButton btn = (eButton)id;

            switch ( btn )
            {
            case eButton.Minus:
                {
                    //SE
                    Lib.Audio.GetClass( ).PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

                    m_Num--;

                    // Going below 0 wraps to the maximum: with 5 owned, Minus at 0 gives -1 and
                    // then 5.
                    if ( m_Num < 0 )
                    {
                        m_Num = _GetSellMaxNum( );
                    }

                    _CheckSellNumDisplay( );
                }
                break;
            case eButton.Plus:
                {
                    //SE
                    Lib.Audio.GetClass( ).PlaySE( "DecideSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

                    m_Num++;

                    // Going past the maximum wraps to 0: with 5 owned, Plus at 5 gives 6 and then
                    // 0. With none owned, Plus always lands back on 0.
                    if ( m_Num > _GetSellMaxNum( ) )
                    {
                        m_Num = 0;
                    }

                    _CheckSellNumDisplay( );
                }
                break;
            case eButton.Yes: //売却
                {
                    // An amount of 0 cannot be sold, so only the cancel sound plays and the popup
                    // stays open.
                    if ( m_Num > 0 )
                    {
                        string ret = _SellItem( );

                        m_SelectedCallback( ret );
                        m_Step = eStep.CloseReady;
                    }
                    else
                    {
                        //SE
                        Lib.Audio.GetClass( ).PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );
                    }
                }
                break;
            case eButton.No: //キャンセル
                {
                    //SE
                    Lib.Audio.GetClass( ).PlaySE( "CancelSE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

                    m_SelectedCallback( null );
                    m_Step = eStep.CloseReady;
                }
                break;
            }
        }

        /// <summary>
        /// Credits the unit price times m_Num and lowers the stack by m_Num; a unit price of 30
        /// with m_Num of 3 credits 90 and adds -3 to the stack.
        /// </summary>
        public string _SellItem( )
        {
            int price = Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( m_ItemID ) );
            Storage.ItemStorage.GetInstance( ).EarnMoney( price * m_Num );

            Storage.ItemStorage.GetInstance( ).AddStackItem( m_ItemID, m_Num * -1 );
            
            string name = ZenbeZo.ZenbeZoManager.GetName( m_ItemID );

            string ret = "\n\n" + name + "　を　" + m_Num.ToString( ) + "個\n売却しました。";
            
            //SE
            Lib.Audio.GetClass( ).PlaySE( "BuySE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

            return ret;
        }

        /// <summary>
        /// Recomputes all three labels from m_Num, so it must run after every change to it; the
        /// total uses the same unit price that _SellItem credits.
        /// </summary>
        private void _CheckSellNumDisplay( )
        {
            //道具単価
            int singlePrice = Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( m_ItemID ) );

            //道具単価表示
            UI.Label unitPrice = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Price" ).FindChild( "Text"      ).GetComponent<UI.Label>( );
            unitPrice.text = singlePrice.ToString( );
            
            //道具売却数
            UI.Label num = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Num Text" ).GetComponent<UI.Label>( );
            num.text = m_Num.ToString( );

            //道具合計売却額
            int itemPrice = singlePrice * m_Num;
            UI.Label totalPrice = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Total Price" ).FindChild( "Text"      ).GetComponent<UI.Label>( );
            totalPrice.text = itemPrice.ToString( );
        }

        /// <summary>
        /// The upper bound is the current stack count, read fresh on each call.
        /// </summary>
        private int _GetSellMaxNum( )
        {
            return Storage.ItemStorage.GetInstance( ).GetStackItemNum( m_ItemID );
        }
    }
}
