// 脚本文件2：调用调试页面注册的 custom1 宿主对象，返回 C# 方法的计算结果
window.chrome.webview.hostObjects.sync.custom1.TestCalcAddByCsharpMethod(3, 4, 'test2.js');
