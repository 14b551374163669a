// 脚本文件1：返回页面标题和链接个数
(function () {
    return document.title + " (" + document.links.length + " links)";
})();
