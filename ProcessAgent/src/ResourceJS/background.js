// Background script of the agent's browser extension (ResourceJS.SherpaRPA_background). The
// extension's loader runs it in its service worker and hands it every functionCall of the agent's
// ChromeDriver: the tab, navigation, cookie and script calls are answered here with the chrome.*
// APIs; the page calls run in the current tab through the debugger, where the content script
// (ResourceJS.SherpaRPA_content, kept by the loader in AgentContentScript) answers them.
// Every answer is a string: plain text, or JSON in the shape ChromeDriver reads.
(() => {
  const state = globalThis.AgentBackgroundState ||
    (globalThis.AgentBackgroundState = { currentTabId: null, attached: new Set() });
  const NOT_LOADED = '\u0000';

  function fromBase64(text) {
    try {
      const binary = atob(text || '');
      return new TextDecoder().decode(Uint8Array.from(binary, c => c.charCodeAt(0)));
    } catch (e) {
      return text || '';
    }
  }

  // The current tab is the one the agent chose last (SET_Tab, a tab opened or activated since),
  // else the active tab of the last focused window.
  async function currentTab() {
    if (state.currentTabId !== null) {
      try { return await chrome.tabs.get(state.currentTabId); } catch (e) { state.currentTabId = null; }
    }
    let [tab] = await chrome.tabs.query({ active: true, lastFocusedWindow: true });
    if (!tab) [tab] = await chrome.tabs.query({ active: true });
    if (!tab) [tab] = await chrome.tabs.query({});
    return tab;
  }

  function tabData(tab) {
    return JSON.stringify({
      id: String(tab.id), windowId: String(tab.windowId), title: tab.title || '',
      url: tab.url || tab.pendingUrl || '', status: tab.status || ''
    });
  }

  function onActivated(info) { state.currentTabId = info.tabId; }
  function onRemoved(tabId) { if (state.currentTabId === tabId) state.currentTabId = null; state.attached.delete(tabId); }
  function onDetach(source) { state.attached.delete(source.tabId); }
  // The script may run again (new scripts from the agent): the old listeners go first.
  if (state.listeners) {
    chrome.tabs.onActivated.removeListener(state.listeners.onActivated);
    chrome.tabs.onRemoved.removeListener(state.listeners.onRemoved);
    chrome.debugger.onDetach.removeListener(state.listeners.onDetach);
  }
  state.listeners = { onActivated, onRemoved, onDetach };
  chrome.tabs.onActivated.addListener(onActivated);
  chrome.tabs.onRemoved.addListener(onRemoved);
  chrome.debugger.onDetach.addListener(onDetach);

  async function evaluate(tabId, expression) {
    if (!state.attached.has(tabId)) {
      try {
        await chrome.debugger.attach({ tabId }, '1.3');
      } catch (e) {
        if (!/already attached/i.test(String(e))) throw e;
      }
      state.attached.add(tabId);
    }
    const r = await chrome.debugger.sendCommand({ tabId }, 'Runtime.evaluate',
      { expression, awaitPromise: true, returnByValue: true, userGesture: true });
    if (r.exceptionDetails)
      throw new Error(r.exceptionDetails.exception ? r.exceptionDetails.exception.description : r.exceptionDetails.text);
    return r.result.value;
  }

  // A page call: the content script is put into the page the first time, and again after the
  // page changed.
  async function pageCall(functionCall, data) {
    const tab = await currentTab();
    const call = `typeof AgentContent === 'object' ? AgentContent.call(${JSON.stringify(functionCall)}, ${JSON.stringify(data)}) : ${JSON.stringify(NOT_LOADED)}`;
    let result = await evaluate(tab.id, call);
    if (result === NOT_LOADED) {
      await evaluate(tab.id, globalThis.AgentContentScript);
      result = await evaluate(tab.id, call);
    }
    return result;
  }

  async function listTabs() {
    return (await chrome.tabs.query({})).sort((a, b) => a.index - b.index);
  }

  async function tabOf(data) {
    return await chrome.tabs.get(Number(data.tabindex));
  }

  function cookieRawData(c) {
    const r = {};
    for (const key of ['domain', 'expirationDate', 'hostOnly', 'httpOnly', 'name', 'path', 'sameSite', 'secure', 'session', 'storeId', 'value'])
      r[key] = c[key] === undefined ? '' : String(c[key]);
    return r;
  }

  async function cookieUrl(data) {
    if (data.url) return data.url;
    const tab = data.tabindex !== undefined && Number(data.tabindex) > 0 ? await tabOf(data) : await currentTab();
    return tab.url;
  }

  async function dataUrl(url) {
    const blob = await (await fetch(url)).blob();
    const bytes = new Uint8Array(await blob.arrayBuffer());
    let binary = '';
    for (let i = 0; i < bytes.length; i += 0x8000)
      binary += String.fromCharCode.apply(null, bytes.subarray(i, i + 0x8000));
    return `data:${blob.type || 'application/octet-stream'};base64,${btoa(binary)}`;
  }

  const calls = {
    async GET_listTabs() {
      const tabs = await listTabs();
      return JSON.stringify({ tabs: tabs.map(t => t.id).join('|||'), names: tabs.map(t => t.title || '').join('|||') });
    },
    async GET_currentTab() {
      const tab = await currentTab();
      return JSON.stringify({ tabs: tab ? String(tab.id) : '', names: tab ? tab.title || '' : '' });
    },
    async GET_allUrlTitleTab() {
      return (await listTabs()).map(t => `${t.url || ''}|||${t.title || ''}`).join('\n');
    },
    async GET_currentUrlTitleTab() {
      const tab = await currentTab();
      return `${tab.url || ''}|||${tab.title || ''}`;
    },
    async GET_tabData(data) { return tabData(await tabOf(data)); },
    async GET_tabStatus(data) { return tabData(await tabOf(data)); },
    async GET_currentTabStatus() { return tabData(await currentTab()); },
    async SET_Tab(data) {
      const tab = await chrome.tabs.update(Number(data.tabindex), { active: true });
      await chrome.windows.update(tab.windowId, { focused: true });
      state.currentTabId = tab.id;
      return '';
    },
    async SET_currentTabUrl(data) {
      const tab = await currentTab();
      await chrome.tabs.update(tab.id, { url: fromBase64(data.url) });
      return '';
    },
    async SET_currentTabRefresh() { await chrome.tabs.reload((await currentTab()).id); return ''; },
    async SET_currentTabGoBack() { await chrome.tabs.goBack((await currentTab()).id); return ''; },
    async SET_currentTabGoForward() { await chrome.tabs.goForward((await currentTab()).id); return ''; },
    async SET_removeTab(data) { await chrome.tabs.remove(Number(data.tabindex)); return ''; },
    async SET_removeAllTab() { await chrome.tabs.remove((await listTabs()).map(t => t.id)); return ''; },
    async Get_cookies(data) {
      const cookies = await chrome.cookies.getAll({ url: await cookieUrl(data) });
      return JSON.stringify(cookies.map(cookieRawData));
    },
    async Set_cookies(data) {
      const url = await cookieUrl(data);
      for (const c of JSON.parse(data.listcookies || '[]')) {
        const cookie = { url, name: c.name, value: c.value, path: c.path || '/' };
        if (c.domain && c.hostOnly !== 'true') cookie.domain = c.domain;
        if (c.secure === 'true') cookie.secure = true;
        if (c.httpOnly === 'true') cookie.httpOnly = true;
        const expires = Number(c.expirationDate);
        if (c.session !== 'true' && expires > Date.now() / 1000) cookie.expirationDate = expires;
        await chrome.cookies.set(cookie);
      }
      return '';
    },
    async Remove_cookies(data) {
      const url = await cookieUrl(data);
      for (const name of String(data.listnames || '').split('|||').filter(n => n.length))
        await chrome.cookies.remove({ url, name });
      return '';
    },
    // The code comes base64-encoded; the answer is the script's value as text (JSON for objects),
    // or the error it threw.
    async SET_execScript(data) {
      const tab = await currentTab();
      try {
        const value = await evaluate(tab.id, fromBase64(data.code));
        if (value === undefined || value === null) return '';
        return typeof value === 'string' ? value : JSON.stringify(value);
      } catch (e) {
        return String(e.message || e);
      }
    },
    // type 0: the image itself as a data URL; type 1: its address. An image the page may not
    // read back (another origin) is fetched here.
    async GET_saveImage(data) {
      const result = await pageCall('GET_saveImage', data);
      if (result || String(data.type) !== '0') return result;
      const src = await pageCall('GET_saveImage', Object.assign({}, data, { type: '1' }));
      return src ? await dataUrl(src) : '';
    }
  };

  globalThis.AgentBackground = {
    async call(functionCall, data) {
      const f = calls[functionCall];
      return f ? await f(data || {}) : await pageCall(functionCall, data || {});
    }
  };
})();
