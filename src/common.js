// 公用脚本：页面载入时显示 信息提示 / HiddenField1；点击表格行把该行的关键字放入 关键字值
window.addEventListener('load', function () {
  ['信息提示', 'HiddenField1'].forEach(function (id) {
    var f = document.getElementById(id);
    if (f && f.value) alert(f.value.replace(/\\n/g, '\n'));
  });
});

function 选择行(tr, key) {
  document.getElementById('关键字值').value = key;
  var rows = tr.parentNode.children;
  for (var i = 0; i < rows.length; i++) rows[i].style.background = '';
  tr.style.background = '#cce';
}
