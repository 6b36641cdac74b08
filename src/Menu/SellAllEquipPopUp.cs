/*
 * Confirms and performs the sale of several equipment entries at once. Generate takes a list of
 * equipment storage indices, loads the prefab and wires both buttons to _ButtonCallback. It then
 * computes the total trade-in price and fills up to eight display slots, a count label and a price
 * label. Yes runs _SellEquip, which credits money and removes each entry, then hands the result
 * message to m_SelectedCallback; No hands null instead. Both paths set the step to CloseReady, and
 * presses are ignored while the popup animates.
 */
using System.Collections.Generic;

namespace Menu
{
    /// <summary>
    /// 装備を一括売却するポップアップ
    /// </summary>
    public class SellAllEquipPopUp : Scene.PopUpBase
    {
        /// <summary>
        /// Number of slot nodes, List0 through List7, that can show an entry; entries past this
        /// still count toward the sum and the price but get no slot.
        /// </summary>
        private const int DISPLAY_EQUIP_MAX = 8;//表示できる装備の最大

        //選択ボタン
        private enum eButton
        {
            None = -1,
            Yes,
            No,
        }

        /// <summary>
        /// Holds the caller's list itself, not a copy, so the descending sort in _SellEquip also
        /// reorders the caller's list.
        /// </summary>
        private List<int> m_SellList = null;
        private int m_Price = 0;

        public SellAllEquipPopUp( ) { }

        /// <summary>
        /// Resolves each storage index to an equipment ID and adds up their trade-in prices; an
        /// empty list gives 0. Being static, it needs no popup instance.
        /// </summary>
        public static int GetTotalSellPrice(List<int> sellList)
        {
            int totalPrice = 0;

            for ( int i = 0; i < sellList.Count; i++ )
            {
                ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( sellList[i] );
                totalPrice += Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( equipID ) );
            }

            return totalPrice;
        }

        /// <summary>
        /// 生成
        /// </summary>
        public void Generate( List<int> sellList )
        {
            m_PopUp = UnityEngine.Object.Instantiate( UnityEngine.Resources.Load( "Menu/RecycleShop/Prefabs/LumpingSell" ) ) as UnityEngine.GameObject;
            m_PopUp.transform.localPosition = UnityEngine.Vector3.zero;

            SetFlag( FLAG_GENERATE );

            m_SellList = sellList;
            m_Price = 0;

            //yesボタン
            UI.Button yesBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Yes Button" ).GetComponent<UI.Button>( );
            yesBtn.pushedCallback = _ButtonCallback;

            //noボタン
            UI.Button noBtn = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "No Button" ).GetComponent<UI.Button>( );
            noBtn.pushedCallback = _ButtonCallback;

            // The total covers the whole list, not just the shown slots: with ten entries, all ten
            // are priced though only eight appear.
            m_Price = GetTotalSellPrice( m_SellList );

            //売却対象のリストを表示する
            for ( int i = 0; i < DISPLAY_EQUIP_MAX; i++ )
            {
                string strNodeName = "List" + i.ToString( );

                // Slot i shows entry i when one exists and otherwise hides its icon and name; for
                // example, three entries fill List0 to List2 and hide List3 to List7.
                if ( i < m_SellList.Count )
                {
                    //装備名と装備アイコンを取得
                    ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( m_SellList[i] );

                    //装備アイコン
                    Lib.SpriteRend icon = m_PopUp.transform.FindChild( "PopUp" ).FindChild( strNodeName ).FindChild( "Icon" ).GetComponent<Lib.SpriteRend>( );
                    icon.LoadMultiple( Storage.ItemStorage.GetItemFileName( equipID ), Storage.ItemStorage.GetItemSpriteName( equipID ) );

                    //装備名
                    UI.Label name = m_PopUp.transform.FindChild( "PopUp" ).FindChild( strNodeName ).FindChild( "Name" ).GetComponent<UI.Label>( );
                    name.text = ZenbeZo.ZenbeZoManager.GetName( equipID );
                }
                else
                {
                    //装備アイコン
                    Lib.SpriteRend icon = m_PopUp.transform.FindChild( "PopUp" ).FindChild( strNodeName ).FindChild( "Icon" ).GetComponent<Lib.SpriteRend>( );
                    icon.visible = false;

                    //装備名
                    UI.Label name = m_PopUp.transform.FindChild( "PopUp" ).FindChild( strNodeName ).FindChild( "Name" ).GetComponent<UI.Label>( );
                    name.visible = false;
                }
            }

            //合計数
            UI.Label sum = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Sum" ).GetComponent<UI.Label>( );
            sum.text = "など計" + m_SellList.Count.ToString( ) + "品";

            //合計売却金額テキスト
            UI.Label totalPrice = m_PopUp.transform.FindChild( "PopUp" ).FindChild( "Price" ).FindChild( "Value" ).GetComponent<UI.Label>( );
            totalPrice.text = m_Price.ToString( );
            
            _InitAnim( );
        }

        /// <summary>
        /// The pushed id is read as eButton, so 0 is Yes and 1 is No; any other value matches no
        /// case and does nothing.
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

                    // The callback receives the sale message on Yes and null on No, which lets the
                    // receiver tell a sale from a cancel.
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
        /// Sorts the indices in descending order, then for each one credits its trade-in price and
        /// removes it from storage, so higher indices go first; for example, [2, 5, 3] is processed
        /// as 5, 3, 2.
        /// </summary>
        public string _SellEquip( )
        {
            //処理が楽なようにIndexが大きい順に並び変える
            m_SellList.Sort( ( int a, int b ) =>
            {
                return b - a;
            } );

            for ( int i = 0; i < m_SellList.Count; i++ )
            {
                ushort equipID = Storage.ItemStorage.GetInstance( ).GetEquipItem( m_SellList[i] );

                int price = Storage.ItemStorage.GetTradeInPrice( ZenbeZo.ZenbeZoManager.GetPrice( equipID ) );
                Storage.ItemStorage.GetInstance( ).EarnMoney( price );

                Storage.ItemStorage.GetInstance( ).RemoveEquipItem( m_SellList[i] );
            }

            string retStr = "\n\n計" + m_SellList.Count.ToString( ) + "品を\n売却しました。";

            //SE
            Lib.Audio.GetClass( ).PlaySE( "BuySE", Lib.Audio.eSEChannel.All, Lib.Audio.stOption.SEDefault( false ) );

            return retStr;
        }

        public int price
        {
            get { return m_Price; }
        }
    }
}
