/*
 * Confirms and performs the sale of one equipment entry, identified by its storage index. Generate
 * loads the prefab, wires Yes and No to _ButtonCallback, shows the entry's icon, name and trade-in
 * price, and then starts the open animation. Yes calls _SellEquip, which credits the price,
 * removes the entry and returns a message for m_SelectedCallback; No passes null. Either choice
 * sets the step to CloseReady, and presses made during the animation are ignored.
 */
namespace Menu
{
    /// <summary>
    /// 装備を売却するポップアップ
    /// </summary>
    public class SellEquipPopUp : Scene.PopUpBase
    {
        //取引ボタン
        private enum eButton
        {
            None = -1,
            Yes,
            No,
        }

        /// <summary>
        /// Storage index of the equipment on sale, set by Generate and read again by _SellEquip and
        /// _CheckSellDisplay.
        /// </summary>
        private int m_EquipIdx = 0;

        /// <summary>
        /// 生成
        /// </summary>
        public void Generate( int listIdx )
        {
            m_PopUp = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "Menu/RecycleShop/Prefabs/SellEquip" ) ) as UnityEngine.GameObject;
            m_PopUp.transform.localPosition = UnityEngine.Vector3.zero;

            SetFlag( FLAG_GENERATE );

            m_EquipIdx = listIdx;

            //yesボタン
            UI.Button yesBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Yes Button" ).GetComponent<UI.Button>( );
            yesBtn.pushedCallback = _ButtonCallback;

            //noボタン
            UI.Button noBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "No Button" ).GetComponent<UI.Button>( );
            noBtn.pushedCallback = _ButtonCallback;

            //装備名と装備アイコンを取得
            ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( m_EquipIdx );

            //売却対象の装備アイコン
            Lib.SpriteRend targetIcon = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Target" ).FindChild( "Icon" ).GetComponent<Lib.SpriteRend>( );
            string fileName = Storage.ItemStorage.GetItemFileName( equipID );
            string spriteName = Storage.ItemStorage.GetItemSpriteName( equipID );
            targetIcon.LoadMultiple( fileName, spriteName );

            //売却対象の装備名
            UI.Label targetName = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Target" ).FindChild( "Text" ).GetComponent<UI.Label>( );
            targetName.text = ZenbeZo.ZenbeZoManager.GetName( equipID );

            _CheckSellDisplay( );

            _InitAnim( );
        }

        /// <summary>
        /// Ids follow eButton order, with 0 for Yes and 1 for No; other ids fall through the switch
        /// unhandled.
        /// </summary>
        private void _ButtonCallback( int id )
        {
            if ( IsAnimated( ) == true ) return;

            eButton btn = (eButton)id;

            switch ( btn )
            {
            case eButton.Yes: //売却
                {
                    string ret = _SellEquip( );

                    // Passes the message on Yes and null on No, so the receiver can tell a sale
                    // from a cancel.
                    m_SelectedCallback( ret );
                    m_Step = eStep.CloseReady;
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
        /// The equipment ID is captured before RemoveEquipItem and reused afterwards for the name
        /// in the message; the credited amount uses the same formula as the price _CheckSellDisplay
        /// shows.
        /// </summary>
        public string _SellEquip( )
        {
            ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( m_EquipIdx );

            int price = Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( equipID ) );
            Storage.ItemStorage.GetInstance( ).EarnMoney( price );

            Storage.ItemStorage.GetInstance( ).RemoveEquipItem( m_EquipIdx );

            string name = ZenbeZo.ZenbeZoManager.GetName( equipID );
            
            string ret = "\n\n" + name + "　を\n売却しました。";
            
            //SE
            Lib.Audio.GetClass( ).PlaySE( "BuySE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

            return ret;
        }

        /// <summary>
        /// Resolves the stored index to an equipment ID and writes its trade-in price to the price
        /// label.
        /// </summary>
        private void _CheckSellDisplay( )
        {
            //装備売却額
            ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( m_EquipIdx );
            int equipPrice = Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( equipID ) );
            UI.Label price = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Price" ).FindChild( "Text" ).GetComponent<UI.Label>( );
            price.text = equipPrice.ToString( );
        }
    }
}
