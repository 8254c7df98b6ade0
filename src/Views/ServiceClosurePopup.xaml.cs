/*
 * User control that shows a fixed, multi-paragraph Korean notice about the store service ending.
 * The text is assigned in code when its TextBlock loads rather than bound from a view model.
 */
using System.Windows;
using System.Windows.Controls;


namespace Kies.Plugin.MusicStore.CP.KTMusic.Views
{
    public partial class ServiceClosurePopup : UserControl
    {
        public ServiceClosurePopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The sender must be a TextBlock: otherwise the as-cast yields null and setting Text
        /// throws NullReferenceException. The verbatim literal keeps its line breaks and leading
        /// spaces exactly as written, and the text is assigned again each time the block raises
        /// Loaded.
        /// </summary>
        private void TextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            (sender as TextBlock).Text =
@"안녕하세요. 삼성닷컴(Kies) 뮤직스토어 운영팀입니다.
삼성닷컴(Kies) 뮤직스토어 서비스를 이용해주시는 여러분들께 알려드립니다.
2014년 5월 31일자로 삼성닷컴 뮤직스토어 전체 서비스가 종료되며
Kies 뮤직스토어를 통해서는 4월 30일까지만 이용이 가능합니다.
삼성닷컴 웹을 통해서는 5월 31일자 까지 이용 가능하여 안내드리오니 참고해주시기 바랍니다.

□ 삼성닷컴 뮤직스토어 서비스 종료 일정 : 2014년 5월 31일
□ Kies 뮤직스토어 중단 일정 : 2014년 4월 30일
- 서비스 종료일 이후에는 삼성닷컴을 통해 뮤직스토어 서비스를 이용하실 수 없으며
  2014년 5월 1일 부터는 뮤직스토어의 이용권을 새로 구매하실 수 없습니다.
- 자동결제 상품을 이용하여 주셨던 고객님들의 이용권도 
  2014년 6월 1일 이후에는 자동결제가 되지 않습니다.
- 2014년 4월 30일 이전에 결제를 완료하여 이용하고 계시는 이용권에 대해서는 
  이용권의 유효기간까지 서비스가 제공됩니다.
- 이용권 다운로드나 개별곡 구매를 통해 이미 구매하셨던 음악(MP3)에 대해서는 
  구매하셨던 날로부터 1년간 재다운로드가 가능하고, 다운로드를 완료한 음악은 
  뮤직스토어 중단과 무관하게 영구적으로 이용 가능합니다 .
- 잔여 뮤직스토어 캐시 는 고객센터에 이메일/전화문의를 통해 환불을 요청하실 수 있습니다.
- 캐시 보유기간은 구매하신 날로부터 5년이며 이후에는 
  데이터 보유기간 만료로 인해 환불처리가 불가함을 알려 드립니다.

그 동안 웹사이트와 Kies를 통해 '뮤직스토어' 서비스를 이용해 주셨던 모든 고객 분들께 감사의 말씀을 전하며,
삼성전자의 스마트폰을 사용하고 계시는 고객분들께서는 보다 편리하게 이용하실 수 있는 
모바일 '삼성뮤직'이 서비스되고 있으니 많은 이용 바랍니다.
PC를 통한 음악서비스 이용을 원하시는 고객님들을 위해서 14년 상반기 중 '삼성뮤직' PC 웹 서비스를 
새롭게 선보이기 위해 준비 중이니, 여기에도 많은 관심 부탁 드립니다.
다시 한번 그 동안 이용해주신 것에 대한 감사의 말씀을 드리며,
삼성닷컴(Kies) 뮤직스토어에 보내주신 고객님의 사랑에 보답할 수 있도록 삼성뮤직 서비스를 통해 
보다 다양한 콘텐츠와 편리한 서비스를 제공해 드리도록 노력하겠습니다.";
        }
    }
}
