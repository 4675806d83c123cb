using sg.gf.mina.Entity;

namespace MileZa.Net
{
    public class MsgEntityConnect
    {
        public int result;  // -80版本错误 -81封号 -82免漏洞账号禁止登陆 -1其他错误 0连接服务器成功 
        public string tips; // 登录返回的提示

    }
}
