// Skin.cs 引用的两个外部命名空间（Yunjin、TaoApi）的替身：代码里没有用到其中任何东西，空声明即可。
namespace Yunjin
{
}

namespace TaoApi
{
}
