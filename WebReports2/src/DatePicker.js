// displayDatePicker(id, displayBelowThisObject, dtFormat, dtSep): shows a small month calendar
// below the text box `id` (or below the element displayBelowThisObject when given) and puts the
// chosen date into the box as yyyy.MM.dd (dtFormat 'ymd'; dtSep replaces the '.' when not empty).
var datePickerDiv = null;

function datePickerPad(n) { return (n < 10 ? '0' : '') + n; }

function datePickerFormat(d, dtFormat, dtSep) {
  var sep = dtSep ? dtSep : '.';
  var y = d.getFullYear(), m = datePickerPad(d.getMonth() + 1), day = datePickerPad(d.getDate());
  if (dtFormat == 'dmy') return day + sep + m + sep + y;
  if (dtFormat == 'mdy') return m + sep + day + sep + y;
  return y + sep + m + sep + day;
}

function datePickerParse(text) {
  var p = (text || '').split(/[.\/-]/);
  if (p.length == 3 && p[0].length == 4) {
    var d = new Date(+p[0], +p[1] - 1, +p[2]);
    if (!isNaN(d.getTime())) return d;
  }
  return new Date();
}

function closeDatePicker() {
  if (datePickerDiv) { datePickerDiv.parentNode.removeChild(datePickerDiv); datePickerDiv = null; }
}

function displayDatePicker(id, displayBelowThisObject, dtFormat, dtSep) {
  var box = document.getElementById(id);
  if (!box || box.disabled) return;
  var below = displayBelowThisObject ? displayBelowThisObject : box;
  var x = 0, y = below.offsetHeight;
  for (var e = below; e; e = e.offsetParent) { x += e.offsetLeft; y += e.offsetTop; }
  drawDatePicker(box, datePickerParse(box.value), dtFormat, dtSep, x, y);
}

function drawDatePicker(box, shown, dtFormat, dtSep, x, y) {
  closeDatePicker();
  var div = document.createElement('div');
  div.className = 'datepicker';
  div.style.cssText = 'position:absolute;z-index:100;background:#fff;border:1px solid #888;padding:2px;font-size:small;left:' + x + 'px;top:' + y + 'px';
  var first = new Date(shown.getFullYear(), shown.getMonth(), 1);
  var days = new Date(shown.getFullYear(), shown.getMonth() + 1, 0).getDate();
  var table = document.createElement('table');
  var head = table.insertRow(-1);
  var prev = head.insertCell(-1), title = head.insertCell(-1), next = head.insertCell(-1);
  title.colSpan = 5;
  title.style.textAlign = 'center';
  title.innerHTML = first.getFullYear() + '.' + datePickerPad(first.getMonth() + 1);
  prev.innerHTML = '&lt;';
  next.innerHTML = '&gt;';
  prev.style.cursor = next.style.cursor = 'pointer';
  prev.onclick = function () { drawDatePicker(box, new Date(first.getFullYear(), first.getMonth() - 1, 1), dtFormat, dtSep, x, y); };
  next.onclick = function () { drawDatePicker(box, new Date(first.getFullYear(), first.getMonth() + 1, 1), dtFormat, dtSep, x, y); };
  var names = table.insertRow(-1);
  var dayNames = ['Mo', 'Tu', 'We', 'Th', 'Fr', 'Sa', 'Su'];
  for (var i = 0; i < 7; i++) names.insertCell(-1).innerHTML = dayNames[i];
  var row = table.insertRow(-1);
  var offset = (first.getDay() + 6) % 7;
  for (i = 0; i < offset; i++) row.insertCell(-1);
  for (var d = 1; d <= days; d++) {
    if ((offset + d - 1) % 7 == 0 && d > 1) row = table.insertRow(-1);
    var cell = row.insertCell(-1);
    cell.innerHTML = d;
    cell.style.cursor = 'pointer';
    cell.style.textAlign = 'right';
    cell.onclick = (function (day) {
      return function () {
        box.value = datePickerFormat(new Date(first.getFullYear(), first.getMonth(), day), dtFormat, dtSep);
        closeDatePicker();
      };
    })(d);
  }
  var close = table.insertRow(-1).insertCell(-1);
  close.colSpan = 7;
  close.style.textAlign = 'center';
  close.style.cursor = 'pointer';
  close.innerHTML = 'Close';
  close.onclick = closeDatePicker;
  div.appendChild(table);
  document.body.appendChild(div);
  datePickerDiv = div;
}
