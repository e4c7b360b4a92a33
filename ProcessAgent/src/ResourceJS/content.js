// Content script of the agent's browser extension (ResourceJS.SherpaRPA_content). The background
// script puts it into the page and calls AgentContent.call(functionCall, data) for each page call
// of the agent's ChromeDriver. An element is named by its sourceIndex, its place in document
// order (document.getElementsByTagName('*')); "" names the document. An element goes back as
// {tagName, className, sourceIndex, currentIndex, id, name, href, cssselector}.
// A css selector is the agent's block text (BlockCSSElement): <cssselector><index/><css/>
// <attribute/><text/><parentindent/><rawparentcss/><poorscore/></cssselector>, blocks joined by
// "|||"; parentindent climbs from the element searched in before the css query, index picks one
// of the matches (from 0), rawparentcss is the path from the document tried when nothing matches.
(() => {
  const all = () => document.getElementsByTagName('*');
  const isTrue = v => String(v).toLowerCase() === 'true';
  const byIndex = s => (s === undefined || s === null || s === '') ? null : all()[Number(s)] || null;
  const indexOf = el => Array.prototype.indexOf.call(all(), el);
  const scope = s => byIndex(s) || document;

  function describe(el, withSelector) {
    if (!el || el.nodeType !== 1) return null;
    const cls = el.getAttribute('class') || '';
    return {
      tagName: el.tagName.toUpperCase(), className: cls, sourceIndex: String(indexOf(el)),
      currentIndex: el.parentElement ? Array.prototype.indexOf.call(el.parentElement.children, el) : 0,
      id: el.id || '', name: el.getAttribute('name') || '',
      href: typeof el.href === 'string' ? el.href : (el.getAttribute('href') || ''),
      cssselector: withSelector ? blockOf(el) : ''
    };
  }

  // ---- selectors -------------------------------------------------------------------------
  const xml = s => String(s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;');
  const unxml = s => s.replace(/&#x([0-9a-f]+);/gi, (m, h) => String.fromCharCode(parseInt(h, 16)))
    .replace(/&#(\d+);/g, (m, d) => String.fromCharCode(Number(d)))
    .replace(/&lt;/g, '<').replace(/&gt;/g, '>').replace(/&quot;/g, '"').replace(/&apos;/g, "'").replace(/&amp;/g, '&');

  function parseBlock(text) {
    const b = {};
    for (const tag of ['index', 'css', 'attribute', 'text', 'parentindent', 'rawparentcss', 'poorscore', 'tablerow', 'tablecol']) {
      const m = new RegExp(`<${tag}>([\\s\\S]*?)</${tag}>`).exec(text);
      b[tag] = m ? unxml(m[1]) : '';
    }
    // A plain css selector is taken as the css of one block.
    if (!/<cssselector>/.test(text)) b.css = text;
    return b;
  }

  function block(css, index, extra) {
    return `<cssselector><index>${index}</index><css>${xml(css)}</css>${extra || ''}</cssselector>`;
  }

  function unique(css, el) {
    try {
      const found = document.querySelectorAll(css);
      return found.length === 1 && found[0] === el;
    } catch (e) {
      return false;
    }
  }

  function step(el) {
    const tag = el.tagName.toLowerCase();
    const parent = el.parentElement;
    if (!parent) return tag;
    return `${tag}:nth-child(${Array.prototype.indexOf.call(parent.children, el) + 1})`;
  }

  // The path from the document (or from an ancestor, as :scope > ...) by child positions.
  function pathCss(el, from) {
    const parts = [];
    for (let e = el; e && e !== from && e.nodeType === 1; e = e.parentElement) {
      if (!from && e.id && unique(`#${CSS.escape(e.id)}`, e)) { parts.unshift(`#${CSS.escape(e.id)}`); break; }
      parts.unshift(step(e));
    }
    return (from ? ':scope > ' : '') + parts.join(' > ');
  }

  // Short selectors from the element's own marks, the most telling first.
  function shortSelectors(el) {
    const tag = el.tagName.toLowerCase();
    const list = [];
    if (el.id) list.push(`${tag}#${CSS.escape(el.id)}`);
    const name = el.getAttribute('name');
    if (name) list.push(`${tag}[name="${name.replace(/"/g, '\\"')}"]`);
    const classes = (el.getAttribute('class') || '').split(/\s+/).filter(c => c.length).slice(0, 2);
    if (classes.length) list.push(tag + classes.map(c => '.' + CSS.escape(c)).join(''));
    list.push(tag);
    return list;
  }

  function blockOf(el) {
    const css = shortSelectors(el)[0];
    const matches = Array.from(document.querySelectorAll(css));
    const poor = matches.length > 1 ? '<poorscore>1</poorscore>' : '';
    return block(css, Math.max(0, matches.indexOf(el)), `<rawparentcss>${xml(pathCss(el))}</rawparentcss>${poor}`);
  }

  const normalize = s => String(s || '').replace(/\s+/g, ' ').trim();
  function wildcard(pattern, text) {
    const re = normalize(pattern).replace(/[.+^${}()|[\]\\]/g, '\\$&').replace(/\*/g, '.*').replace(/\?/g, '.');
    return new RegExp(`^${re}$`, 'i').test(normalize(text));
  }

  // "name=value" pairs (value quoted or not), or a bare name that must be present; ";" between.
  function attributesMatch(el, spec) {
    return spec.split(';').map(s => s.trim()).filter(s => s.length).every(pair => {
      const at = pair.indexOf('=');
      if (at < 0) return el.hasAttribute(pair);
      const value = pair.substring(at + 1).trim().replace(/^["']|["']$/g, '');
      return wildcard(value, attribute(el, pair.substring(0, at).trim()));
    });
  }

  // "xpath:" before the selector makes it an XPath expression.
  function query(root, css) {
    try {
      if (!css.startsWith('xpath:')) return Array.from(root.querySelectorAll(css));
      const found = document.evaluate(css.substring(6), root, null, XPathResult.ORDERED_NODE_SNAPSHOT_TYPE, null);
      return Array.from({ length: found.snapshotLength }, (v, i) => found.snapshotItem(i)).filter(n => n.nodeType === 1);
    } catch (e) {
      return [];
    }
  }

  function resolveBlock(root, b, multiple) {
    for (let n = Number(b.parentindent) || 0; n > 0 && root !== document; n--)
      root = root.parentElement || document;
    let list = b.css ? query(root, b.css) : [];
    if (b.attribute) list = list.filter(el => attributesMatch(el, b.attribute));
    // Of elements with the same text, the innermost: a link rather than the list item holding it.
    if (b.text) {
      list = list.filter(el => wildcard(b.text, textOf(el)));
      list = list.filter(el => !list.some(other => other !== el && el.contains(other)));
    }
    if (!list.length && b.rawparentcss) list = query(document, b.rawparentcss);
    if (!multiple && b.index !== '') {
      const el = list[Number(b.index) || 0];
      list = el ? [el] : [];
    }
    return list;
  }

  function resolve(root, selector, multiple) {
    const blocks = String(selector || '').split('|||').filter(s => s.trim().length).map(parseBlock);
    let list = [root];
    blocks.forEach((b, i) => {
      const last = i === blocks.length - 1;
      list = list.length ? resolveBlock(list[0], b, multiple && last) : [];
    });
    return blocks.length ? list : [];
  }

  function lowestCommonAncestor(a, b) {
    for (let e = a; e; e = e.parentElement) if (e.contains(b)) return e;
    return null;
  }

  // ---- element values --------------------------------------------------------------------
  function textOf(el) {
    if (el === document) return document.body ? document.body.innerText : '';
    if (el instanceof HTMLInputElement || el instanceof HTMLTextAreaElement) return el.value;
    return el.innerText !== undefined ? el.innerText : el.textContent;
  }

  // Live state (what was typed, ticked or chosen) wins over the attribute the page was built with.
  function attribute(el, name) {
    if (['value', 'checked', 'selected', 'disabled'].includes(name) && name in el) return String(el[name]);
    const value = el.getAttribute(name);
    if (value !== null) return value;
    return name in el && el[name] !== null && typeof el[name] !== 'object' && typeof el[name] !== 'function' ? String(el[name]) : '';
  }

  function fire(el, type) {
    el.dispatchEvent(new Event(type, { bubbles: true }));
  }

  function setValue(el, value) {
    if (el.isContentEditable) el.innerText = value;
    else el.value = value;
    fire(el, 'input');
    fire(el, 'change');
  }

  function rectOf(el, scale) {
    const r = el === document ? { left: 0, top: 0, right: innerWidth, bottom: innerHeight } : el.getBoundingClientRect();
    const k = (window.devicePixelRatio || 1) / (Number(scale) || 1);
    return [r.left, r.top, r.right, r.bottom].map(v => v * k);
  }

  function mouse(el, type) {
    const r = el.getBoundingClientRect();
    el.dispatchEvent(new MouseEvent(type, { bubbles: true, cancelable: true, view: window, button: 0, clientX: r.left + r.width / 2, clientY: r.top + r.height / 2 }));
  }

  function interactive() {
    return Array.from(document.querySelectorAll('a[href], button, input, select, textarea, [role=button], [onclick], [contenteditable=true]'))
      .filter(el => { const r = el.getBoundingClientRect(); return r.width > 0 && r.height > 0; });
  }

  function typeInto(el, text, selectall) {
    el.focus();
    const before = selectall ? '' : (el.isContentEditable ? el.innerText : el.value || '');
    setValue(el, before + text);
  }

  function pressEnter(el) {
    for (const type of ['keydown', 'keypress', 'keyup'])
      el.dispatchEvent(new KeyboardEvent(type, { key: 'Enter', code: 'Enter', keyCode: 13, which: 13, bubbles: true, cancelable: true }));
    if (el.form) el.form.requestSubmit ? el.form.requestSubmit() : el.form.submit();
  }

  const calls = {
    GetDocument() {
      const borderX = Math.max(0, (outerWidth - innerWidth) / 2);
      const left = Math.round(screenX + borderX);
      const top = Math.round(screenY + Math.max(0, outerHeight - innerHeight - borderX));
      return {
        title: document.title, url: location.href, referrer: document.referrer, readyState: document.readyState,
        charset: document.characterSet, domain: document.domain, protocol: location.protocol, Cookie: document.cookie,
        screenLeft: left, screenTop: top, screenRight: left + innerWidth, screenBottom: top + innerHeight,
        tagName: 'HTML', className: '', sourceIndex: '', currentIndex: 0, id: '', name: '', href: location.href, cssselector: ''
      };
    },
    Get_childNodes(d) {
      const el = byIndex(d.sourceindex);
      return (el ? Array.from(el.children) : [document.documentElement]).map(e => describe(e, false));
    },
    Get_fromcssselector(d) {
      const multiple = isTrue(d.IsMultiple) || isTrue(d.OnlyCount);
      const withSelector = !isTrue(d.IgnoreCssSelector) && !isTrue(d.OnlyCount);
      return resolve(scope(d.sourceindex), d.cssselector, multiple).map(e => describe(e, withSelector));
    },
    // Rows and columns count from 1; 0 leaves that one out (a whole row, or a cell of the first row).
    Get_fromTableRowCol(d) {
      let el = scope(d.sourceindex);
      const table = el instanceof HTMLTableElement ? el : (el.closest && el.closest('table')) || el.querySelector('table');
      if (!table) return null;
      const row = Number(d.tablerow) || 0, col = Number(d.tablecol) || 0;
      const tr = table.rows[row > 0 ? row - 1 : 0];
      if (!tr) return null;
      if (col <= 0) return describe(row > 0 ? tr : table, false);
      return describe(tr.cells[col - 1], false);
    },
    GET_parentElement(d) { const el = byIndex(d.sourceindex); return el ? describe(el.parentElement, false) : null; },
    GET_parentNode(d) { const el = byIndex(d.sourceindex); return el ? describe(el.parentElement, false) : null; },
    GET_firstChild(d) { const el = byIndex(d.sourceindex); return describe(el ? el.firstElementChild : document.documentElement, false); },
    GET_lastChild(d) { const el = byIndex(d.sourceindex); return describe(el ? el.lastElementChild : document.documentElement, false); },
    GET_nextSibling(d) { const el = byIndex(d.sourceindex); return el ? describe(el.nextElementSibling, false) : null; },
    GET_previousSibling(d) { const el = byIndex(d.sourceindex); return el ? describe(el.previousElementSibling, false) : null; },
    GET_elementFromPoint(d) {
      const k = (Number(d.Scale) || 1) / (window.devicePixelRatio || 1);
      return describe(document.elementFromPoint(Number(d.X) * k, Number(d.Y) * k), !isTrue(d.IgnoreCssSelector));
    },
    GET_cssselector(d) { const el = byIndex(d.sourceindex); return el ? blockOf(el) : ''; },
    GET_AlternateSelectors(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return '';
      return shortSelectors(el).concat([pathCss(el)]).filter(css => unique(css, el)).join('|||');
    },
    Get_relativecssselector(d) {
      const base = resolve(document, d.cssselector, false)[0];
      const check = resolve(document, d.checkcssselector, false)[0];
      if (!base || !check || base === check || !base.contains(check)) return '';
      return block(pathCss(check, base), 0);
    },
    // How to reach the element from the anchor: up to the nearest element holding both, then down.
    Get_anchorcssselector(d) {
      const main = byIndex(d.sourceindex);
      const anchor = resolve(document, d.maincssselector, false)[0];
      if (!main || !anchor) return '';
      const common = lowestCommonAncestor(anchor, main);
      if (!common || common === main) return '';
      let up = 0;
      for (let e = anchor; e !== common; e = e.parentElement) up++;
      return block(pathCss(main, common), 0, `<parentindent>${up}</parentindent>`);
    },
    GET_getAttribute(d) { const el = byIndex(d.sourceindex); return el ? attribute(el, d.attributename) : ''; },
    GET_BoundingClientRect(d) { return rectOf(scope(d.sourceindex), d.Scale).join(','); },
    GET_innerText(d) { return textOf(scope(d.sourceindex)); },
    GET_innerHTML(d) { const el = scope(d.sourceindex); return el === document ? document.documentElement.innerHTML : el.innerHTML; },
    GET_outerHTML(d) { const el = scope(d.sourceindex); return el === document ? document.documentElement.outerHTML : el.outerHTML; },
    SET_innerText(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return '';
      if ('value' in el && !(el instanceof HTMLButtonElement) && !(el instanceof HTMLLIElement)) setValue(el, d.innerText);
      else el.innerText = d.innerText;
      return '';
    },
    SET_setAttribute(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return '';
      if (d.name === 'innerHTML') el.innerHTML = d.value;
      else if (d.name === 'innerText') el.innerText = d.value;
      else if (d.name === 'value' && 'value' in el) { setValue(el, d.value); el.setAttribute('value', d.value); }
      else if (d.name === 'checked' && 'checked' in el) { el.checked = isTrue(d.value); fire(el, 'change'); }
      else el.setAttribute(d.name, d.value);
      return '';
    },
    // type 0: the image as a data URL ("" when the page may not read it back); type 1: its address.
    GET_saveImage(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return '';
      const src = el.currentSrc || el.src || ((getComputedStyle(el).backgroundImage.match(/url\(["']?(.*?)["']?\)/) || [])[1]) || '';
      if (String(d.type) === '1') return src ? new URL(src, location.href).href : '';
      try {
        if (el instanceof HTMLCanvasElement) return el.toDataURL('image/png');
        if (!(el instanceof HTMLImageElement) || !el.naturalWidth) return '';
        const canvas = document.createElement('canvas');
        canvas.width = el.naturalWidth;
        canvas.height = el.naturalHeight;
        canvas.getContext('2d').drawImage(el, 0, 0);
        return canvas.toDataURL('image/png');
      } catch (e) {
        return '';
      }
    },
    SET_simulateClick(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return '';
      for (const type of ['mouseover', 'mousedown', 'mouseup']) mouse(el, type);
      if (el.focus) el.focus();
      // The click (which may leave the page) comes after this answer is back.
      setTimeout(() => el.click(), 0);
      return '';
    },
    SET_simulateTyping(d) {
      const el = byIndex(d.sourceindex);
      if (el) typeInto(el, d.text || '', isTrue(d.selectall));
      return '';
    },
    GET_SelectValues(d) {
      const el = byIndex(d.sourceindex);
      return el && el.options ? Array.from(el.options).map(o => o.text).join('|||') : '';
    },
    // The option whose text (or value) is the given one; "True" when it was chosen.
    SET_setOption(d) {
      const el = byIndex(d.sourceindex);
      if (!el || !el.options) return 'False';
      const option = Array.from(el.options).find(o => normalize(o.text) === normalize(d.text)) ||
        Array.from(el.options).find(o => o.value === d.text) ||
        Array.from(el.options).find(o => wildcard(d.text, o.text));
      if (!option) return 'False';
      el.value = option.value;
      option.selected = true;
      fire(el, 'input');
      fire(el, 'change');
      return 'True';
    },
    SET_ScrollIntoView(d) {
      const el = byIndex(d.sourceindex);
      if (el) el.scrollIntoView({ block: isTrue(d.ScrollCenterInternet) ? 'center' : 'nearest', inline: 'nearest' });
      return '';
    },
    SET_scrollPage(d) { window.scrollBy(Number(d.offsetX) || 0, Number(d.offsetY) || 0); return ''; },
    GET_readyState() { return document.readyState; },
    GET_Snapshot(d) {
      const el = byIndex(d.sourceindex);
      if (!el) return {};
      const r = el.getBoundingClientRect();
      const snapshot = {
        tagName: el.tagName.toUpperCase(), text: normalize(textOf(el)).substring(0, 200),
        rect: [r.left, r.top, r.width, r.height].map(Math.round).join(';'), cssselector: blockOf(el)
      };
      for (const a of el.attributes) snapshot[a.name] = a.value;
      if ('value' in el) snapshot.value = String(el.value);
      return snapshot;
    },
    // The page's visible controls, for an assistant to choose from; elementid is the sourceIndex.
    GET_AssistantCrawl() {
      return interactive().map(el => ({
        elementid: String(indexOf(el)), tagName: el.tagName.toUpperCase(), type: el.getAttribute('type') || '',
        name: el.getAttribute('name') || '', text: normalize(textOf(el)).substring(0, 100),
        placeholder: el.getAttribute('placeholder') || '', href: typeof el.href === 'string' ? el.href : ''
      }));
    },
    GET_AssistantSelector(d) { return describe(byIndex(d.elementid), true); },
    SET_AssistantType(d) {
      const el = byIndex(d.elementid);
      if (!el) return '';
      typeInto(el, d.text || '', true);
      if (isTrue(d.sendenter)) setTimeout(() => pressEnter(el), 0);
      return '';
    }
  };

  globalThis.AgentContent = {
    async call(functionCall, data) {
      const f = calls[functionCall];
      if (!f) return '';
      const result = await f(data || {});
      return typeof result === 'string' ? result : JSON.stringify(result === undefined ? null : result);
    }
  };
})();
