// Turns a horizontal swipe over the entry into the navigation that the detail page catches:
// right to the previous entry, left to the next one, past 150 pixels as the page's own pan.
var inizioX = null;
document.addEventListener('touchstart', function (e) { inizioX = e.touches[0].clientX; });
document.addEventListener('touchend', function (e) {
    if (inizioX === null) return;
    var dx = e.changedTouches[0].clientX - inizioX;
    inizioX = null;
    if (dx > 150) window.location.href = 'http://lemmaprecedente.it/';
    else if (dx < -150) window.location.href = 'http://lemmasuccessivo.it/';
});
